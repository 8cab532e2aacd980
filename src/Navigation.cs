/*
 * Lays out three panels in code: a canvas with the denial message and two wrapping text panels.
 * All three share one grid cell, so they lie over one another and start visible, since nothing
 * here hides any of them.
 */
using System.Windows;
using System.Windows.Controls;

namespace SolreRa
{
    // About, help and access-denied window: TorraVia shows one of its three panels.
    public partial class Navigation : Window
    {
        internal Canvas AccessDeniedCanvas;
        internal StackPanel BasicAbout, HowToUseTorraVia;

        public Navigation()
        {
            Title = "SolreRa";
            Width = 600;
            Height = 450;

            AccessDeniedCanvas = new Canvas();
            // The fixed width of 540 lets the text wrap, because a Canvas gives its children no
            // width limit; it leaves room for the margin of 20 inside the 600-wide window.
            AccessDeniedCanvas.Children.Add(new TextBlock
            {
                Margin = new Thickness(20),
                Width = 540,
                TextWrapping = TextWrapping.Wrap,
                Text = "Access denied.\n\nNo active subscription was found for this user, so charts are not loaded. Open the user panel to see your subscription."
            });

            BasicAbout = NewPanel("SolreRa: order-flow footprint (cluster) charts with ask/bid volume per price, volume and delta profiles, market profile, imbalance and unfinished-auction indicators.");
            HowToUseTorraVia = NewPanel("Pick an instrument and a time frame in the top menu. Scroll with the mouse wheel or the navigation strip, zoom with the + and - buttons, draw lines with the line buttons, and open Settings or Indicators to change what the chart shows.");

            Grid root = new Grid();
            root.Children.Add(AccessDeniedCanvas);
            root.Children.Add(BasicAbout);
            root.Children.Add(HowToUseTorraVia);
            Content = root;
        }

        /// <summary>
        /// Inside the Grid, a StackPanel passes its width down to the TextBlock, so wrapping works
        /// here without a fixed width.
        /// </summary>
        private static StackPanel NewPanel(string text)
        {
            StackPanel panel = new StackPanel { Margin = new Thickness(20) };
            panel.Children.Add(new TextBlock { Text = text, TextWrapping = TextWrapping.Wrap });
            return panel;
        }
    }
}
