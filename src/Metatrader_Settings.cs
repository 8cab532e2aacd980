/*
 * Plain data holder for one symbol's name, GMT offset, content, currency, sign, offsets, and
 * fields named for an open time, price, side and volume. The constructor sets defaults only for
 * the name, GMT -5, content and currency.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Interop;
using Point = System.Windows.Point;
using Color = System.Windows.Media.Color;

namespace SolreRa
{
    public class Metatrader_Settings
    {
	public string Name { get; set; }
	public double GMT;
	public string Content;
	public string Currency;

	public string Sign;    
        public double OffSet1;
        public double OffSet2;  
        public DateTime OffSet3;

	public DateTime OpenTime; 
	public double OpenPrice;   
	public byte BUY_SELL;
	public double Volume;

	public Metatrader_Settings()
	{
		Name = "my_symbol";
		GMT = -5;		
		Content = "content";
		Currency = "USD";
	}
    }
}
