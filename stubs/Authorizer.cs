// Stand-in for the vendor's sign-in / licence service (the user and subscription panel), which cannot
// be had. It always refuses: no subscription and no expiration date, so TorraVia shows its
// access-denied panel. No key, setting or date passes it.
using System;
using System.Windows;
using System.Windows.Controls;

namespace SolreRa
{
    public class Authorizer : Window
    {
        public DateTime ExpirationDate;
        public int auth_subscription;

        public Authorizer()
        {
            Title = "User";
            Width = 550;
            Height = 400;
            Content = new TextBlock { Margin = new Thickness(20), TextWrapping = TextWrapping.Wrap };
            Authorisation();
        }

        public void Authorisation()
        {
            ExpirationDate = DateTime.MinValue;
            auth_subscription = 0;
            ((TextBlock)Content).Text = "The sign-in service is not available in this build: no subscription.";
        }
    }
}
