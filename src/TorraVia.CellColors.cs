/*
 * Picks the background color, font color and bold flag for one cell from its cumulative ask and
 * bid counts, a style value, and colors and thresholds read from Workspace. Get_CellColorScheme
 * first turns Workspace top values and percentages into volume and delta thresholds. It then works
 * out a volume coloring and a delta coloring, and the style decides which of them, or an ask or
 * bid gradient, ends up in the ref outputs. Later blocks overwrite earlier ones, so their order
 * decides the result, and a current-price cell's background always ends as
 * Background_CurrentPrice.
 */
using System;
using System.Windows;
using System.Windows.Markup;

namespace SolreRa
{
public partial class TorraVia : Window, IComponentConnector
{
    // The view is built in code (TorraVia.View.cs), so there are no XAML connection ids to wire
    void IComponentConnector.Connect(int connectionId, object target) { }

    #region DeltaMap
    /// <summary>
    /// All three ref outputs are assigned before any style check, so the values the caller passes
    /// in are ignored.
    /// </summary>
    private void Get_CellColorScheme(cell_background cell_colorstyle, int _AskCumulate, int _BidCumulate, bool _cell_is_currentprice, ref uint _cell_BG, ref uint _cell_Font, ref bool _cell_Bold)
    {
        int totalVolume = _AskCumulate + _BidCumulate;
        int delta = _AskCumulate - _BidCumulate;
        // Thresholds are percentages of the top values. For example, TopValueVolume 1000 with
        // TopPercent 90, MinorPercent 10 and MajorPercent 50 gives 900, 101 and 500.
        int topVolume = (int)Math.Round((double)(Workspace.TopValueVolume * Workspace.TopPercent) / 100.0);
        // Because of the +1, a total must be at least the rounded minor value plus two to get
        // shaded (102 in the example above).
        int minorVolume = (int)Math.Round((double)(Workspace.TopValueVolume * Workspace.MinorPercent) / 100.0) + 1;
        int majorVolume = (int)Math.Round((double)(Workspace.TopValueVolume * Workspace.MajorPercent) / 100.0);
        int topDelta = (int)Math.Round((double)(Workspace.TopValueDelta * Workspace.TopPercent) / 100.0);
        int topAsk = Workspace.TopValueAsk;
        int topBid = Workspace.TopValueBid;
        // Raising zero tops to 1 keeps the topDelta comparisons and the ask/bid and delta-profile
        // gradient ranges below from being zero-wide.
        if (topDelta == 0)
        {
            topDelta = 1;
        }
        if (topAsk == 0)
        {
            topAsk = 1;
        }
        if (topBid == 0)
        {
            topBid = 1;
        }

        // If the total is at or below minorVolume, the cell keeps the plain cluster colors and is
        // not bold.
        uint volumeBackground = Workspace.ClusterBackground;
        uint deltaBackground;
        uint volumeFont = Workspace.ClusterFontColor;
        uint deltaFont;
        bool volumeBold = false;

        // The highest threshold is tested first. With 900/500/101, a total of 950 gets TopMajor,
        // 600 gets AboveMajor, 300 is shaded at its place within 101..500, and 50 keeps the
        // defaults.
        if (totalVolume > topVolume)
        {
            volumeBackground = Workspace.BackgroundVColor_TopMajor;
            volumeFont = Workspace.FontVColor_TopMajor;
            volumeBold = Workspace.FontVBold_TopMajor;
        }
        else if (totalVolume > majorVolume)
        {
            volumeBackground = Workspace.BackgroundVColor_AboveMajor;
            volumeFont = Workspace.FontVColor_AboveMajor;
            volumeBold = Workspace.FontVBold_AboveMajor;
        }
        else if (totalVolume > minorVolume)
        {
            volumeBackground = find_gradient_color(Workspace.BackgroundVColor_Minor, Workspace.BackgroundVColor_Major, minorVolume, majorVolume, totalVolume);
            volumeFont = Workspace.FontVColor_MinorMajor;
            volumeBold = Workspace.FontVBold_MinorMajor;
        }

        bool deltaBold;
        // The sign of delta picks the positive or negative gradient. The scale here is the full
        // TopValueDelta, not the percentage-based topDelta.
        if (delta >= 0)
        {
            deltaBackground = find_gradient_color(Workspace.BackgroundDeltaPColor, Workspace.BackgroundDeltaPMaxColor, 0, Workspace.TopValueDelta, delta);
            deltaFont = Workspace.FontDeltaPColor;
            deltaBold = false;
        }
        else
        {
            deltaBackground = find_gradient_color(Workspace.BackgroundDeltaNColor, Workspace.BackgroundDeltaNMaxColor, 0, Workspace.TopValueDelta, Math.Abs(delta));
            deltaFont = Workspace.FontDeltaNColor;
            deltaBold = false;
        }
        // Beyond topDelta on either side, the solid max color and its configured bold replace the
        // gradient. With topDelta 200, a delta of 250 gets PMax, -250 gets NMax, and 150 stays on
        // the gradient.
        if (delta > topDelta && delta > 0)
        {
            deltaBackground = Workspace.BackgroundDeltaPMaxColor;
            deltaFont = Workspace.FontDeltaPMaxColor;
            deltaBold = Workspace.FontDBold_Positive;
        }
        if (delta < -Math.Abs(topDelta) && delta < 0)
        {
            deltaBackground = Workspace.BackgroundDeltaNMaxColor;
            deltaFont = Workspace.FontDeltaNMaxColor;
            deltaBold = Workspace.FontDBold_Negative;
        }

        // This is the fallback for styles that none of the branches below handle.
        _cell_BG = (uint.MaxValue & Workspace.BackgroundColor);
        _cell_Font = volumeFont;
        _cell_Bold = volumeBold;

        if (cell_colorstyle == cell_background.volumes_full_cell)
        {
            _cell_BG = volumeBackground;
            _cell_Font = volumeFont;
            _cell_Bold = volumeBold;
        }
        if (cell_colorstyle == cell_background.delta_full_cell)
        {
            _cell_BG = deltaBackground;
            _cell_Font = deltaFont;
            _cell_Bold = deltaBold;
        }

        // Ask and bid shading share one scale, the larger of topAsk and topBid. For ask_or_bid,
        // the larger side wins and a tie goes to ask.
        if (cell_colorstyle == cell_background.ask_full_cell || (cell_colorstyle == cell_background.ask_or_bid_full_cell && _AskCumulate >= _BidCumulate))
        {
            _cell_BG = find_gradient_color(Workspace.BackgroundDeltaPColor, Workspace.BackgroundDeltaPMaxColor, 0, Math.Max(topAsk, topBid), _AskCumulate);
            _cell_Font = volumeFont;
            _cell_Bold = volumeBold;

        }
        if (cell_colorstyle == cell_background.bid_full_cell || (cell_colorstyle == cell_background.ask_or_bid_full_cell && _AskCumulate < _BidCumulate))
        {
            _cell_BG = find_gradient_color(Workspace.BackgroundDeltaNColor, Workspace.BackgroundDeltaNMaxColor, 0, Math.Max(topAsk, topBid), _BidCumulate);
            _cell_Font = volumeFont;
            _cell_Bold = volumeBold;
        }

        // Current price replaces the background and font but keeps the bold flag chosen above.
        if (_cell_is_currentprice)
        {
            _cell_BG = Workspace.Background_CurrentPrice;
            _cell_Font = Workspace.FontColor_CurrentPrice;
        }

        // Profile styles set only the background; the font and bold come from the fallback. With
        // topVolume 900, a total of 450 is shaded at its place within 0..900, and anything above
        // 900 takes the TopMajor background.
        if (cell_colorstyle == cell_background.volume_profile_left || cell_colorstyle == cell_background.volume_profile_right)
        {
            uint gradientColor = find_gradient_color(Workspace.BackgroundVColor_Minor, Workspace.BackgroundVColor_Major, 0, topVolume, totalVolume);
            // The color is rebuilt from its channels with alpha 255, so the profile color is fully
            // opaque.
            uint profileColor = ARGB(255, (byte)Color_GetR(gradientColor), (byte)Color_GetG(gradientColor), (byte)Color_GetB(gradientColor));
            if (totalVolume > topVolume)
            {
                profileColor = ARGB(255, (byte)Color_GetR(volumeBackground), (byte)Color_GetG(volumeBackground), (byte)Color_GetB(volumeBackground));
            }
            _cell_BG = profileColor;

            if (_cell_is_currentprice)
            {
                _cell_BG = Workspace.Background_CurrentPrice;
            }
        }

        // Delta profile styles scale against the clamped topDelta, so the shading saturates sooner
        // than in delta_full_cell. With topDelta 200, a delta of -100 sits at position 100 of
        // 0..200 on the negative gradient.
        if (cell_colorstyle == cell_background.delta_profile_left || cell_colorstyle == cell_background.delta_profile_right || cell_colorstyle == cell_background.delta_negative_left || cell_colorstyle == cell_background.delta_negative_right || cell_colorstyle == cell_background.delta_positive_left || cell_colorstyle == cell_background.delta_positive_right)
        {
            uint positiveColor = find_gradient_color(Workspace.BackgroundDeltaPColor, Workspace.BackgroundDeltaPMaxColor, 0, topDelta, Math.Abs(delta));
            uint negativeColor = find_gradient_color(Workspace.BackgroundDeltaNColor, Workspace.BackgroundDeltaNMaxColor, 0, topDelta, Math.Abs(delta));
            uint deltaColor = (delta >= 0) ? positiveColor : negativeColor;
            _cell_BG = deltaColor;

            if (_cell_is_currentprice)
            {
                _cell_BG = Workspace.Background_CurrentPrice;
            }
        }

        // Since && binds tighter than ||, the ask-side test applies only to the two grouped
        // ask_or_bid styles. ask_profile styles are shaded by ask volume whatever the bid is.
        if (cell_colorstyle == cell_background.ask_profile_left || cell_colorstyle == cell_background.ask_profile_right || (cell_colorstyle == cell_background.ask_or_bid_left || cell_colorstyle == cell_background.ask_or_bid_right) && _AskCumulate >= _BidCumulate)
        {
            uint askColor = find_gradient_color(Workspace.BackgroundDeltaPColor, Workspace.BackgroundDeltaPMaxColor, 0, Math.Max(topAsk, topBid), _AskCumulate);
            _cell_BG = askColor;

            if (_cell_is_currentprice)
            {
                _cell_BG = Workspace.Background_CurrentPrice;
            }
        }

        // This mirrors the ask block: a strictly larger bid selects this branch, so a tie stays
        // with ask.
        if (cell_colorstyle == cell_background.bid_profile_left || cell_colorstyle == cell_background.bid_profile_right || (cell_colorstyle == cell_background.ask_or_bid_left || cell_colorstyle == cell_background.ask_or_bid_right) && _AskCumulate < _BidCumulate)
        {
            uint bidColor = find_gradient_color(Workspace.BackgroundDeltaNColor, Workspace.BackgroundDeltaNMaxColor, 0, Math.Max(topAsk, topBid), _BidCumulate);
            _cell_BG = bidColor;

            if (_cell_is_currentprice)
            {
                _cell_BG = Workspace.Background_CurrentPrice;
            }
        }
    }
    #endregion //DeltaMap
}
}
