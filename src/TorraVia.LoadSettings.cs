/*
 * Loads the window's chart, indicator and colour settings from the current user's registry key
 * Software\EvraLor. The loaded values go into fields of the window and into fields reached through
 * TorraVia.Workspace. LoadSettings asks for each named value and passes it to a PassSettingsToVar
 * overload chosen by the target field's type. The double and bool overloads cut the text at the
 * first NUL character, convert it, and leave the target unchanged when the value is absent. All
 * reads sit inside one try/catch, and the range checks after it run even when the key is missing
 * or a read throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.ComponentModel.Design;
using System.Printing;
using System.Windows.Shell;
using System.Windows.Media.Converters;
using System.Windows.Controls.Primitives;
using System.Text.Encodings;
using System.Windows.Ink;
using System.ComponentModel.Design.Serialization;
using System.Security.Cryptography;
using System.Runtime.InteropServices.ComTypes;
using Microsoft.Win32;
using System.Xml.Linq;
using System.Windows.Media.TextFormatting;
using static System.Net.Mime.MediaTypeNames;
using System.Windows.Shapes;
using Path = System.IO.Path;
using System.Net.NetworkInformation;

namespace SolreRa
{
    /// <summary>
    /// Interaction logic for TorraVia.xaml
    /// </summary>
    public partial class TorraVia : Window
    {
        /// <summary>
        /// Turns one raw registry value into a double setting. The text form is cut at the first
        /// NUL, passed to StringToDouble, and rounded to one decimal place. If the value is null or
        /// any step throws, app_var keeps the value it had before the call, so the field's earlier
        /// value survives.
        /// </summary>
        public void PassSettingsToVar(object registry_value, ref double app_var)
        {
            // GetValue gives null for a name that is not stored. In that case nothing below runs
            // and the target is not touched.
            if (registry_value != null)
            {
                // ToString lets string values and boxed numeric values, such as a stored DWORD, go
                // through the same text path.
                string stringValue = registry_value.ToString();
                try
                {
                    // Registry strings can carry trailing NUL characters, and everything from the
                    // first one on is dropped, so "1.5\0\0" becomes "1.5". When there is no NUL,
                    // IndexOf returns -1 and Remove throws ArgumentOutOfRangeException. The empty
                    // catch absorbs that, so the string is used as it was.
                    stringValue = stringValue.Remove(stringValue.IndexOf('\0'));
                }
                catch { }
                try
                {
                    // Rounding keeps one decimal: a parsed 12.34 is stored as 12.3, and 7 stays 7.
                    // Math.Round with a digit count rounds midpoints to even on the binary double.
                    // If StringToDouble throws, the assignment never happens and app_var keeps its
                    // earlier value.
                    app_var = Math.Round(StringToDouble(stringValue), 1);
                }
                catch { }
            }
        }

        /// <summary>
        /// Boolean version of the helper. It returns true when the registry holds a value under the
        /// name, and false when the name is absent, in which case app_var is left as it was.
        /// LoadSettings ignores this return value.
        /// </summary>
        public bool PassSettingsToVar(object registry_value, ref bool app_var)
        {
            if (registry_value != null)
            {
                string stringValue = registry_value.ToString();
                try
                {
                    // Same NUL trimming as the double overload. Text with no NUL stays unchanged,
                    // because the ArgumentOutOfRangeException from Remove(-1) is swallowed.
                    stringValue = stringValue.Remove(stringValue.IndexOf('\0'));
                }
                catch { }
                // The target is set to false first, so any stored text other than the two accepted
                // spellings reads as false. For example, "TRUE", "1" and "yes" all give false
                // rather than keeping the earlier value.
                app_var = false;
                // Only "True" and "true" match exactly, and "True" is the text that bool.ToString
                // produces. No trimming of spaces or case folding happens beyond these two forms.
                if (stringValue == "True" || stringValue == "true")
                    app_var = true;
                // A present but unrecognised value still counts as found, so true here does not
                // mean the setting itself is true.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Copies every persisted setting from HKEY_CURRENT_USER\Software\EvraLor into fields, one
        /// named value at a time. It then forces six values into usable ranges. With the double and
        /// bool overloads, a name that is not stored leaves its field at its current value. A load
        /// with no saved data therefore keeps the fields as they stood before the call, apart from
        /// the final range checks.
        /// </summary>
        public void LoadSettings()
        {
            // Scratch integer used by both enum settings below. It starts at 0, and each enum cast
            // takes whatever it holds after the read just before that cast.
            int value = 0;
            // One try block covers all reads, so the first exception ends the whole sequence.
            // Settings read before the failure are kept, settings after it stay at their current
            // values, and execution continues at the range checks.
            try
            {
                // rk is the root HKEY_CURRENT_USER hive, and subkey is the application key opened
                // under it.
                RegistryKey rk, subkey;

                rk = Registry.CurrentUser;
                // OpenSubKey with only a name opens the key read-only and returns null if the key
                // does not exist. The first GetValue then throws NullReferenceException, which the
                // outer catch absorbs, so a first run with no saved key leaves every field
                // untouched. The using block releases the key handle after the last read.
                using (subkey = rk.OpenSubKey("Software\\EvraLor"))
                {
                    // Each line pairs a registry value name with a field, and the two names need
                    // not match. The string is what the registry is searched for. Changing it
                    // means values saved under the old name are no longer found, and the field
                    // keeps its earlier value.
                    PassSettingsToVar(subkey.GetValue("MetaTrader_GMT"), ref EvraLorApp_GMT);
                    PassSettingsToVar(subkey.GetValue("FOOTPRINT_HISTORY_HOST"), ref FOOTPRINT_HISTORY_HOST);
                    PassSettingsToVar(subkey.GetValue("FOOTPRINT_MASTER_HOST"), ref FOOTPRINT_MASTER_HOST);
                    PassSettingsToVar(subkey.GetValue("FOOTPRINT_MASTER_PORT"), ref FOOTPRINT_MASTER_PORT);
                    PassSettingsToVar(subkey.GetValue("Footprint_Online_Server"), ref Footprint_Online_Server);
                    PassSettingsToVar(subkey.GetValue("Footprint_Online_Port"), ref Footprint_Online_Port);
                    PassSettingsToVar(subkey.GetValue("ChartType"), ref ChartType);
                    // Enum settings are read into the integer scratch value and then cast. A C#
                    // cast from int to an enum does not check that the number is a defined member
                    // of max_values_calculation.
                    PassSettingsToVar(subkey.GetValue("MaxValues_Calculation_Period"), ref value);
                    MaxValues_Calculation_Period = (max_values_calculation)value;
                    // Same read-then-cast pattern for ValueToShow. Because value is shared, this
                    // cast sees the number left by the previous read if this read does not replace
                    // it.
                    PassSettingsToVar(subkey.GetValue("ValuesToShow"), ref value);
                    ValuesToShow = (ValueToShow)value;
                    PassSettingsToVar(subkey.GetValue("Profile_session_global"), ref Profile_session_global);
                    // Workspace fields are passed by ref, so each read writes straight into
                    // Workspace's own field. The percent thresholds and TopValue_k go through the
                    // double overload only if their field type is double.
                    PassSettingsToVar(subkey.GetValue("TopPercent"), ref TorraVia.Workspace.TopPercent);
                    PassSettingsToVar(subkey.GetValue("MajorPercent"), ref TorraVia.Workspace.MajorPercent);
                    PassSettingsToVar(subkey.GetValue("MinorPercent"), ref TorraVia.Workspace.MinorPercent);
                    PassSettingsToVar(subkey.GetValue("TopValue_koef"), ref TorraVia.Workspace.TopValue_k);
                    PassSettingsToVar(subkey.GetValue("COT"), ref COT);
                    // Calls with a trailing false argument use another PassSettingsToVar overload,
                    // not the double or bool ones above. Most colour and separator settings in
                    // this method are read through that three-argument form.
                    PassSettingsToVar(subkey.GetValue("COT_Color"), ref COT_Color, false);
                    PassSettingsToVar(subkey.GetValue("COT_Border"), ref COT_Border, false);
                    PassSettingsToVar(subkey.GetValue("TimeFrame_in_Minutes"), ref TimeFrame_in_Minutes);
                    // TickMultiplier and the three zoom and font values that follow are
                    // range-checked after the try block. Whatever they end up holding, whether
                    // read from the registry or kept from before, is forced into the limits tested
                    // there.
                    PassSettingsToVar(subkey.GetValue("ChartTickMultiplier"), ref TorraVia.Workspace.TickMultiplier);
                    PassSettingsToVar(subkey.GetValue("ChartCellWidthZoom"), ref TorraVia.Workspace.HorizontZoom);
                    PassSettingsToVar(subkey.GetValue("ChartCellHeightZoom"), ref TorraVia.Workspace.VerticalZoom);
                    PassSettingsToVar(subkey.GetValue("ChartCellFontZoom"), ref TorraVia.Workspace.FontSize);
                    PassSettingsToVar(subkey.GetValue("Maximize_Mode"), ref Maximize_Mode);
                    // Online_Bar is raised to at least 2 after the load, so a stored 0 or 1 does
                    // not stay in effect.
                    PassSettingsToVar(subkey.GetValue("Online_Bar"), ref Online_Bar);
                    // The four Reverse flags are independent. Each comes from its own value name,
                    // and a missing name leaves only that flag unchanged.
                    PassSettingsToVar(subkey.GetValue("Reverse_6C_to_USDCAD"), ref Reverse_6C_to_USDCAD);
                    PassSettingsToVar(subkey.GetValue("Reverse_6J_to_USDJPY"), ref Reverse_6J_to_USDJPY);
                    PassSettingsToVar(subkey.GetValue("Reverse_6M_to_USDMXN"), ref Reverse_6M_to_USDMXN);
                    PassSettingsToVar(subkey.GetValue("Reverse_6S_to_USDCHF"), ref Reverse_6S_to_USDCHF);
                    PassSettingsToVar(subkey.GetValue("Cluster_Bull_Color"), ref TorraVia.Workspace.BullColor, false);
                    PassSettingsToVar(subkey.GetValue("Cluster_Bear_Color"), ref TorraVia.Workspace.BearColor, false);
                    PassSettingsToVar(subkey.GetValue("BorderLineColor"), ref BorderLineColor, false);
                    PassSettingsToVar(subkey.GetValue("GridLineColor"), ref GridLineColor, false);
                    PassSettingsToVar(subkey.GetValue("CellProfileStrokeColor"), ref CellProfileStrokeColor, false);
                    PassSettingsToVar(subkey.GetValue("Background_Color"), ref TorraVia.Workspace.BackgroundColor, false);
                    // Grid and border switches go through the bool overload, so any text other
                    // than "True" or "true" turns them off.
                    PassSettingsToVar(subkey.GetValue("LinesBetweenCells"), ref LinesBetweenCells);
                    PassSettingsToVar(subkey.GetValue("GridOnValuesOnly"), ref GridOnValuesOnly);
                    PassSettingsToVar(subkey.GetValue("CandleBorderWidth"), ref CandleBorderWidth);
                    PassSettingsToVar(subkey.GetValue("Cluster_LowV_Background"), ref TorraVia.Workspace.ClusterBackground, false);
                    PassSettingsToVar(subkey.GetValue("Cluster_LowV_FontColor"), ref TorraVia.Workspace.ClusterFontColor, false);
                    PassSettingsToVar(subkey.GetValue("Cluster_MinorV_Background"), ref TorraVia.Workspace.BackgroundVColor_Minor, false);
                    PassSettingsToVar(subkey.GetValue("Cluster_MajorV_Background"), ref TorraVia.Workspace.BackgroundVColor_Major, false);
                    PassSettingsToVar(subkey.GetValue("Cluster_AboveMajorV_Background"), ref TorraVia.Workspace.BackgroundVColor_AboveMajor, false);
                    PassSettingsToVar(subkey.GetValue("Cluster_TopV_Background"), ref TorraVia.Workspace.BackgroundVColor_TopMajor, false);
                    PassSettingsToVar(subkey.GetValue("Cluster_Minor_Major_FontColor"), ref TorraVia.Workspace.FontVColor_MinorMajor, false);
                    PassSettingsToVar(subkey.GetValue("Cluster_Above_Major_FontColor"), ref TorraVia.Workspace.FontVColor_AboveMajor, false);
                    PassSettingsToVar(subkey.GetValue("Cluster_Top_Major_FontColor"), ref TorraVia.Workspace.FontVColor_TopMajor, false);
                    // The three bold flags for cluster font levels are read as booleans; each
                    // level has its own stored name.
                    PassSettingsToVar(subkey.GetValue("Cluster_Minor_Major_Font_Bold"), ref TorraVia.Workspace.FontVBold_MinorMajor);
                    PassSettingsToVar(subkey.GetValue("Cluster_Above_Major_Font_Bold"), ref TorraVia.Workspace.FontVBold_AboveMajor);
                    PassSettingsToVar(subkey.GetValue("Cluster_TopV_Font_Bold"), ref TorraVia.Workspace.FontVBold_TopMajor);
                    // Delta colours come in four sets of background and font colour: NMax,
                    // Negative, Positive and PMax. Each background and each font colour is its own
                    // registry value.
                    PassSettingsToVar(subkey.GetValue("EvraLor_NMax_Background"), ref TorraVia.Workspace.BackgroundDeltaNMaxColor, false);
                    PassSettingsToVar(subkey.GetValue("EvraLor_NMax_FontColor"), ref TorraVia.Workspace.FontDeltaNMaxColor, false);
                    PassSettingsToVar(subkey.GetValue("EvraLor_Positive_FontBold"), ref TorraVia.Workspace.FontDBold_Negative);
                    PassSettingsToVar(subkey.GetValue("EvraLor_Negative_Background"), ref TorraVia.Workspace.BackgroundDeltaNColor, false);
                    PassSettingsToVar(subkey.GetValue("EvraLor_Negative_FontColor"), ref TorraVia.Workspace.FontDeltaNColor, false);
                    PassSettingsToVar(subkey.GetValue("EvraLor_Positive_Background"), ref TorraVia.Workspace.BackgroundDeltaPColor, false);
                    PassSettingsToVar(subkey.GetValue("EvraLor_Positive_FontColor"), ref TorraVia.Workspace.FontDeltaPColor, false);
                    PassSettingsToVar(subkey.GetValue("EvraLor_PMax_Background"), ref TorraVia.Workspace.BackgroundDeltaPMaxColor, false);
                    PassSettingsToVar(subkey.GetValue("EvraLor_PMax_FontColor"), ref TorraVia.Workspace.FontDeltaPMaxColor, false);
                    PassSettingsToVar(subkey.GetValue("EvraLor_Negative_FontBold"), ref TorraVia.Workspace.FontDBold_Positive);
                    // Time panel and price panel colours, including their separators, each come
                    // from their own registry values.
                    PassSettingsToVar(subkey.GetValue("TimePanel_Background"), ref TorraVia.Workspace.BackgroundColor_TimePanel, false);
                    PassSettingsToVar(subkey.GetValue("TimePanel_VolumeColor"), ref TorraVia.Workspace.FontColor_TimePanel, false);
                    PassSettingsToVar(subkey.GetValue("TimePanel_Separators"), ref TorraVia.Workspace.Separators_TimePanel, false);
                    PassSettingsToVar(subkey.GetValue("PricePanel_Background"), ref TorraVia.Workspace.BackgroundColor_PricePanel, false);
                    PassSettingsToVar(subkey.GetValue("PricePanel_FontColor"), ref TorraVia.Workspace.FontColor_PricePanel, false);
                    PassSettingsToVar(subkey.GetValue("PricePanel_CurrentPrice_Background"), ref TorraVia.Workspace.Background_CurrentPrice, false);
                    PassSettingsToVar(subkey.GetValue("PricePanel_CurrentPrice_FontColor"), ref TorraVia.Workspace.FontColor_CurrentPrice, false);
                    PassSettingsToVar(subkey.GetValue("PricePanel_Separators"), ref TorraVia.Workspace.Separators_PricePanel, false);
                    PassSettingsToVar(subkey.GetValue("NavigationPanel_Background"), ref TorraVia.Workspace.BackgroundColor_NavPanel, false);
                    PassSettingsToVar(subkey.GetValue("NavigationPanel_Window_Background"), ref TorraVia.Workspace.BackgroundColor_NavWindow, false);
                    PassSettingsToVar(subkey.GetValue("NavigationPanel_Window_ActiveArea"), ref TorraVia.Workspace.ActiveWindowColor_NavWindow, false);
                    // The lookup matches this exact text, letters and spelling included.
                    // Respelling it would stop stored values from being found.
                    PassSettingsToVar(subkey.GetValue("NagivationPanel_Window_ActiveRect"), ref TorraVia.Workspace.ActiveWindowRect_NavWindow, false);
                    PassSettingsToVar(subkey.GetValue("NavigationPanel_Chart_Color"), ref TorraVia.Workspace.ChartColor_NavPanel, false);
                    // NavPanelHeight gets a lower limit of 32 after the load. No upper limit is
                    // applied.
                    PassSettingsToVar(subkey.GetValue("NavigationPanel_Height"), ref TorraVia.Workspace.NavPanelHeight);
                    PassSettingsToVar(subkey.GetValue("Horizontal_Line_Color1"), ref Horizontal_Line_Color1, false);
                    PassSettingsToVar(subkey.GetValue("Horizontal_Line_Color2"), ref Horizontal_Line_Color2, false);
                    PassSettingsToVar(subkey.GetValue("Horizontal_Line_Color3"), ref Horizontal_Line_Color3, false);
                    PassSettingsToVar(subkey.GetValue("Vertical_Line_Color1"), ref Vertical_Line_Color1, false);
                    PassSettingsToVar(subkey.GetValue("Vertical_Line_Color2"), ref Vertical_Line_Color2, false);
                    PassSettingsToVar(subkey.GetValue("Vertical_Line_Color3"), ref Vertical_Line_Color3, false);
                    PassSettingsToVar(subkey.GetValue("BorderColor_HorizontalLine"), ref BorderColor_HorizontalLine, false);
                    PassSettingsToVar(subkey.GetValue("BorderColor_VerticalLine"), ref BorderColor_VerticalLine, false);
                    // Normal background colours for the six volume and delta panel kinds. The
                    // lines after this group read the matching Max variants in the same order.
                    PassSettingsToVar(subkey.GetValue("VD_Volume_Background"), ref TorraVia.Workspace.PanelVolumeBG, false);
                    PassSettingsToVar(subkey.GetValue("VD_DeltaPos_Background"), ref TorraVia.Workspace.PanelDeltaPosBG, false);
                    PassSettingsToVar(subkey.GetValue("VD_DeltaNeg_Background"), ref TorraVia.Workspace.PanelDeltaNegBG, false);
                    PassSettingsToVar(subkey.GetValue("VD_CumDelta_Background"), ref TorraVia.Workspace.PanelCumDeltaBG, false);
                    PassSettingsToVar(subkey.GetValue("VD_MinDelta_Background"), ref TorraVia.Workspace.PanelMinDeltaBG, false);
                    PassSettingsToVar(subkey.GetValue("VD_MaxDelta_Background"), ref TorraVia.Workspace.PanelMaxDeltaBG, false);

                    // Max backgrounds mirror the six normal backgrounds above, one registry value
                    // per panel kind.
                    PassSettingsToVar(subkey.GetValue("VD_Volume_MaxBackground"), ref TorraVia.Workspace.PanelVolumeMaxBG, false);
                    PassSettingsToVar(subkey.GetValue("VD_DeltaPos_MaxBackground"), ref TorraVia.Workspace.PanelDeltaPosMaxBG, false);
                    PassSettingsToVar(subkey.GetValue("VD_DeltaNeg_MaxBackground"), ref TorraVia.Workspace.PanelDeltaNegMaxBG, false);
                    PassSettingsToVar(subkey.GetValue("VD_CumDelta_MaxBackground"), ref TorraVia.Workspace.PanelCumDeltaMaxBG, false);
                    PassSettingsToVar(subkey.GetValue("VD_MinDelta_MaxBackground"), ref TorraVia.Workspace.PanelMinDeltaMaxBG, false);
                    PassSettingsToVar(subkey.GetValue("VD_MaxDelta_MaxBackground"), ref TorraVia.Workspace.PanelMaxDeltaMaxBG, false);

                    // Histogram colours come in groups: volume with its max and background colour,
                    // then positive and negative delta, then cumulative delta bear and bull. Each
                    // group ends with its own BgColor value.
                    PassSettingsToVar(subkey.GetValue("VD_VolumeHist_Background"), ref TorraVia.Workspace.PanelVolumeHistBackground, false);
                    PassSettingsToVar(subkey.GetValue("VD_VolumeHist_MaxBackground"), ref TorraVia.Workspace.PanelVolumeHistMaxBackground, false);
                    PassSettingsToVar(subkey.GetValue("VD_VolumeHist_BgColor"), ref TorraVia.Workspace.PanelVolumeHistBgColor, false);
                    PassSettingsToVar(subkey.GetValue("VD_DeltaPosHist_Background"), ref TorraVia.Workspace.PanelDeltaPosHistBackground, false);
                    PassSettingsToVar(subkey.GetValue("VD_DeltaPosHist_MaxBackground"), ref TorraVia.Workspace.PanelDeltaPosHistMaxBackground, false);
                    PassSettingsToVar(subkey.GetValue("VD_DeltaNegHist_Background"), ref TorraVia.Workspace.PanelDeltaNegHistBackground, false);
                    PassSettingsToVar(subkey.GetValue("VD_DeltaNegHist_MaxBackground"), ref TorraVia.Workspace.PanelDeltaNegHistMaxBackground, false);
                    PassSettingsToVar(subkey.GetValue("VD_DeltaHist_BgColor"), ref TorraVia.Workspace.PanelDeltaHistBgColor, false);
                    PassSettingsToVar(subkey.GetValue("VD_CumDeltaBearHist_Background"), ref TorraVia.Workspace.PanelCumDeltaBearHistBackground, false);
                    PassSettingsToVar(subkey.GetValue("VD_CumDeltaBullHist_Background"), ref TorraVia.Workspace.PanelCumDeltaBullHistBackground, false);
                    PassSettingsToVar(subkey.GetValue("VD_CumDeltaHist_BgColor"), ref TorraVia.Workspace.PanelCumDeltaHistBgColor, false);

                    // Font colours for the volume and delta panel numbers, plus the shared
                    // separator colour.
                    PassSettingsToVar(subkey.GetValue("VD_Panel_Volume_FontColor"), ref TorraVia.Workspace.PanelVolumeColor, false);
                    PassSettingsToVar(subkey.GetValue("VD_Panel_Delta_Positive_FontColor"), ref TorraVia.Workspace.PanelDeltaPositiveColor, false);
                    PassSettingsToVar(subkey.GetValue("VD_Panel_Delta_Negative_FontColor"), ref TorraVia.Workspace.PanelDeltaNegativeColor, false);
                    PassSettingsToVar(subkey.GetValue("VD_Separator"), ref TorraVia.Workspace.PanelVDSeparator, false);

                    // Summary indicator switches. The footer switches further down use a separate
                    // set of names for the same six kinds, so the two sets load independently.
                    PassSettingsToVar(subkey.GetValue("Summary_Indicator_Volumes"), ref Summary_Volume);
                    PassSettingsToVar(subkey.GetValue("Summary_Indicator_Delta"), ref Summary_Delta);
                    PassSettingsToVar(subkey.GetValue("Summary_Indicator_CumDelta"), ref Summary_CumDelta);
                    PassSettingsToVar(subkey.GetValue("Summary_Indicator_DeltaMinMax"), ref Summary_DeltaMinMax);
                    PassSettingsToVar(subkey.GetValue("Summary_Indicator_Date"), ref Summary_Date);
                    PassSettingsToVar(subkey.GetValue("Summary_Indicator_Time"), ref Summary_Time);

                    // The daily and weekly reset switches for cumulative delta are stored and read
                    // separately. Nothing here stops both from being true.
                    PassSettingsToVar(subkey.GetValue("Reset_CumDelta_NewDay"), ref Reset_CumDelta_NewDay);
                    PassSettingsToVar(subkey.GetValue("Reset_CumDelta_NewWeek"), ref Reset_CumDelta_NewWeek);

                    // Footer switches repeat the six summary kinds and add three histogram
                    // switches. The default histogram heights are read right after them.
                    PassSettingsToVar(subkey.GetValue("Footer_Indicator_Volumes"), ref Footer_Volume);
                    PassSettingsToVar(subkey.GetValue("Footer_Indicator_Delta"), ref Footer_Delta);
                    PassSettingsToVar(subkey.GetValue("Footer_Indicator_CumDelta"), ref Footer_CumDelta);
                    PassSettingsToVar(subkey.GetValue("Footer_Indicator_DeltaMinMax"), ref Footer_DeltaMinMax);
                    PassSettingsToVar(subkey.GetValue("Footer_Indicator_Date"), ref Footer_Date);
                    PassSettingsToVar(subkey.GetValue("Footer_Indicator_Time"), ref Footer_Time);
                    PassSettingsToVar(subkey.GetValue("Footer_Indicator_Volumes_Histogram"), ref Footer_Volume_Histogram);
                    PassSettingsToVar(subkey.GetValue("Footer_Indicator_Delta_Histogram"), ref Footer_Delta_Histogram);
                    PassSettingsToVar(subkey.GetValue("Footer_Indicator_CumDelta_Histogram"), ref Footer_CumDelta_Histogram);
                    PassSettingsToVar(subkey.GetValue("Footer_Default_VolumeHistogram_Height"), ref Footer_VolumeHistogram_Height);
                    PassSettingsToVar(subkey.GetValue("Footer_Default_DeltaHistogram_Height"), ref Footer_DeltaHistogram_Height);
                    PassSettingsToVar(subkey.GetValue("Footer_Default_CumDeltaHistogram_Height"), ref Footer_CumDeltaHistogram_Height);

                    // These three names are matched exactly as written, in lower case for the
                    // first two.
                    PassSettingsToVar(subkey.GetValue("summaryheight"), ref summaryheight);
                    PassSettingsToVar(subkey.GetValue("summaryfontsize"), ref summaryfontsize);
                    PassSettingsToVar(subkey.GetValue("MinSummaryFontSize"), ref MinSummaryFontSize);

                    // Imbalance settings. The value name Imbalance_Show feeds
                    // Imbalance_Show_onTheChart, and Imbalance_Type_Data feeds Source_Data, so
                    // field names cannot be used to find the stored names.
                    PassSettingsToVar(subkey.GetValue("Imbalance_Show"), ref Imbalance_Show_onTheChart);
                    PassSettingsToVar(subkey.GetValue("Imbalance_Type_Data"), ref Source_Data);
                    PassSettingsToVar(subkey.GetValue("Imbalance_Calculate_Mode"), ref Calculatemode);
                    PassSettingsToVar(subkey.GetValue("Imbalance_Major_LowestValue"), ref Imbalance_Major_LowestValue);
                    PassSettingsToVar(subkey.GetValue("Imbalance_DefaultMinor_Value"), ref ImbalanceMinorValue);
                    PassSettingsToVar(subkey.GetValue("Imbalance_DefaultMajor_Value"), ref ImbalanceMajorValue);
                    // The current ratio is read from its own value, separate from the minor and
                    // major default values just above.
                    PassSettingsToVar(subkey.GetValue("Imbalance_RatioK"), ref Imbalance_Current_RatioK);
                    PassSettingsToVar(subkey.GetValue("Imbalance_Color_ASK"), ref Imbalance_Color_ASK, false);
                    PassSettingsToVar(subkey.GetValue("Imbalance_Color_BID"), ref Imbalance_Color_BID, false);
                    PassSettingsToVar(subkey.GetValue("Imbalance_OutBorder"), ref Imbalance_OutBorder);
                    PassSettingsToVar(subkey.GetValue("Imbalance_InBorder"), ref Imbalance_InBorder);
                    PassSettingsToVar(subkey.GetValue("Imbalance_Mark"), ref Imbalance_Mark);
                    PassSettingsToVar(subkey.GetValue("Imbalance_Line"), ref Imbalance_Line);
                    PassSettingsToVar(subkey.GetValue("Keep_Imbalance_Lines"), ref Keep_Imbalance_Lines);
                    PassSettingsToVar(subkey.GetValue("Imbalance_OnPeaks"), ref Imbalance_OnPeaks);
                    PassSettingsToVar(subkey.GetValue("Imbalance_Show_EmptyCell"), ref Imbalance_Show_EmptyCell);
                    PassSettingsToVar(subkey.GetValue("Imbalance_Highlight_OnPOC"), ref Imbalance_Highlight_OnPOC);
                    PassSettingsToVar(subkey.GetValue("Imbalance_Highlight_OnPOC_Color"), ref Imbalance_Highlight_OnPOC_Color, false);

                    // The stored name ends with an underscore. The lookup needs that exact text to
                    // find the saved value.
                    PassSettingsToVar(subkey.GetValue("Alternative_Imbalance_Show_"), ref Alternative_Imbalance_Show);
                    PassSettingsToVar(subkey.GetValue("Alternative_Imbalance_Type_Data"), ref Alternative_Source_Data);
                    PassSettingsToVar(subkey.GetValue("Alternative_Imbalance_Calculate_Mode"), ref Alternative_Imbalance_Calculate_Mode);
                    PassSettingsToVar(subkey.GetValue("Alternative_Imbalance_Major_LowestValue"), ref Alternative_Imbalance_Major_LowestValue);
                    PassSettingsToVar(subkey.GetValue("Alternative_Imbalance_DefaultMinor"), ref Alternative_ImbalanceMinorValue);
                    PassSettingsToVar(subkey.GetValue("Alternative_Imbalance_DefaultMajor"), ref Alternative_ImbalanceMajorValue);
                    PassSettingsToVar(subkey.GetValue("Alternative_Imbalance_RatioK"), ref Alternative_Imbalance_Current_RatioK);
                    PassSettingsToVar(subkey.GetValue("Alternative_Imbalance_Color_ASK"), ref Alternative_Imbalance_Color_ASK, false);
                    PassSettingsToVar(subkey.GetValue("Alternative_Imbalance_Color_BID"), ref Alternative_Imbalance_Color_BID, false);
                    PassSettingsToVar(subkey.GetValue("Alternative_Imbalance_Line"), ref Alternative_Imbalance_Line);
                    // The value name and the field name put their words in different orders. Only
                    // the quoted string decides which stored value is read.
                    PassSettingsToVar(subkey.GetValue("Alternative_Keep_Imbalance_Lines"), ref Keep_Alternative_Imbalance_Line);
                    PassSettingsToVar(subkey.GetValue("Alternative_Imbalance_OnPeaks"), ref Alternative_Imbalance_OnPeaks);
                    PassSettingsToVar(subkey.GetValue("Alternative_Imbalance_Highlight_OnPOC"), ref Alternative_Imbalance_Highlight_OnPOC);
                    PassSettingsToVar(subkey.GetValue("Alternative_Imbalance_Highlight_OnPOC_Color"), ref Alternative_Imbalance_Highlight_OnPOC_Color, false);

                    // This name also ends with an underscore and must be kept exactly as written
                    // to reach values saved under it.
                    PassSettingsToVar(subkey.GetValue("Unfinished_Auctions_Show_"), ref Unfinished_Auctions_Show);
                    PassSettingsToVar(subkey.GetValue("Unfinished_Auction_Min_Minor_Value"), ref Unfinished_Auction_CustomMinor_Value);
                    PassSettingsToVar(subkey.GetValue("Unfinished_Auction_Min_Major_Value"), ref Unfinished_Auction_CustomMajor_Value);
                    PassSettingsToVar(subkey.GetValue("UnfinishedAuction_Color_Ask"), ref UnfinishedAuction_Color_Ask, false);
                    PassSettingsToVar(subkey.GetValue("UnfinishedAuction_Color_Bid"), ref UnfinishedAuction_Color_Bid, false);

                    // The value name VolumeProfile_Show feeds MarketProfile_Show_onTheChart. The
                    // profile settings below mix both naming styles.
                    PassSettingsToVar(subkey.GetValue("VolumeProfile_Show"), ref MarketProfile_Show_onTheChart);
                    PassSettingsToVar(subkey.GetValue("DeltaProfile_Show"), ref DeltaProfile_Show_onTheChart);
                    // The value name Profile_Data feeds ProfilePeriod, while CustomStartHour and
                    // CustomStartMin below are stored under Custom_StartHour and Custom_StartMin.
                    PassSettingsToVar(subkey.GetValue("Profile_Data"), ref ProfilePeriod);
                    PassSettingsToVar(subkey.GetValue("Custom_StartHour"), ref CustomStartHour);
                    PassSettingsToVar(subkey.GetValue("Custom_StartMin"), ref CustomStartMin);
                    PassSettingsToVar(subkey.GetValue("VolumeProfile_Histogram_Mode"), ref VolumeProfile_Histogram_Mode);
                    PassSettingsToVar(subkey.GetValue("DeltaProfile_Histogram_Mode"), ref DeltaProfile_Histogram_Mode);
                    PassSettingsToVar(subkey.GetValue("MarketProfileFont"), ref MarketProfileFont, false);
                    PassSettingsToVar(subkey.GetValue("MarketProfileBackground"), ref MarketProfileBackground, false);
                    PassSettingsToVar(subkey.GetValue("DeltaProfileBackground"), ref DeltaProfileBackground, false);
                    PassSettingsToVar(subkey.GetValue("ProfilePointer_Color"), ref ProfilePointer_Color, false);
                    PassSettingsToVar(subkey.GetValue("VolumeProfile_width"), ref VolumeProfile_width);
                    PassSettingsToVar(subkey.GetValue("DeltaProfile_width"), ref DeltaProfile_width);
                    PassSettingsToVar(subkey.GetValue("VolumeProfileBGColor"), ref VolumeProfileBGColor, false);
                    PassSettingsToVar(subkey.GetValue("DeltaABProfileBGColor"), ref DeltaABProfileBGColor, false);
                    PassSettingsToVar(subkey.GetValue("VolumeProfileVAColor"), ref VolumeProfileVAColor, false);
                    // MarketProfile_ValueArea and MarketProfile_ValueAreaPercent are kept apart
                    // from ValueAreaPercent further down, so the two percentages can hold
                    // different values.
                    PassSettingsToVar(subkey.GetValue("MarketProfile_ValueArea"), ref MarketProfile_ValueArea);
                    PassSettingsToVar(subkey.GetValue("MarketProfile_ValueAreaPercent"), ref MarketProfile_ValueAreaPercent);
                    PassSettingsToVar(subkey.GetValue("MarketProfileVABackground"), ref MarketProfileVABackground, false);

                    PassSettingsToVar(subkey.GetValue("HorizontalLine_Until_Chart"), ref HorizontalLine_Until_Chart);
                    PassSettingsToVar(subkey.GetValue("Show_VAH_VAL"), ref Show_VAH_VAL);
                    PassSettingsToVar(subkey.GetValue("Show_VAH_VAL_in_Profiles"), ref Show_VAH_VAL_for_Profiles);
                    // This percentage goes to ValueAreaPercent, the field next to the VAH/VAL
                    // switches, not to MarketProfile_ValueAreaPercent.
                    PassSettingsToVar(subkey.GetValue("ValueAreaPercent"), ref ValueAreaPercent);
                    PassSettingsToVar(subkey.GetValue("ValueArea_Color"), ref ValueArea_Color, false);

                    // Ten numbered chart type slots, each read on its own. They are separate from
                    // the ChartType value read at the start of the sequence.
                    PassSettingsToVar(subkey.GetValue("ChartType_1"), ref ChartType_1);
                    PassSettingsToVar(subkey.GetValue("ChartType_2"), ref ChartType_2);
                    PassSettingsToVar(subkey.GetValue("ChartType_3"), ref ChartType_3);
                    PassSettingsToVar(subkey.GetValue("ChartType_4"), ref ChartType_4);
                    PassSettingsToVar(subkey.GetValue("ChartType_5"), ref ChartType_5);
                    PassSettingsToVar(subkey.GetValue("ChartType_6"), ref ChartType_6);
                    PassSettingsToVar(subkey.GetValue("ChartType_7"), ref ChartType_7);
                    PassSettingsToVar(subkey.GetValue("ChartType_8"), ref ChartType_8);
                    PassSettingsToVar(subkey.GetValue("ChartType_9"), ref ChartType_9);
                    // Last read inside the try block. An exception at any earlier line skips this
                    // read and every read between that line and here.
                    PassSettingsToVar(subkey.GetValue("ChartType_10"), ref ChartType_10);
                }
            }
            catch { }
            // Runs after the catch, so it applies whether loading succeeded, failed part-way, or
            // never found the key. The allowed range is 1 to 120, so a stored 0.5 or 150 is
            // replaced by 20, while 1 and 120 are kept.
            if (TorraVia.Workspace.HorizontZoom < 1 || TorraVia.Workspace.HorizontZoom > 120)
            {
                TorraVia.Workspace.HorizontZoom = 20;
            }
            // Vertical zoom must lie between 1 and 60 inclusive. For example, 0 or 75 becomes 7,
            // while 60 stays.
            if (TorraVia.Workspace.VerticalZoom < 1 || TorraVia.Workspace.VerticalZoom > 60)
            {
                TorraVia.Workspace.VerticalZoom = 7;
            }
            // Tick multiplier must lie between 1 and 1000 inclusive. Anything outside, such as 0
            // or 5000, goes back to 1.
            if (TorraVia.Workspace.TickMultiplier < 1 || TorraVia.Workspace.TickMultiplier > 1000)
            {
                TorraVia.Workspace.TickMultiplier = 1;// default
            }
            // The lower bound is strict only at zero, so 0.5 passes while 0 or a negative size
            // becomes 12. The upper limit is 80 inclusive, so 81 is reset to 12.
            if (TorraVia.Workspace.FontSize <= 0 || TorraVia.Workspace.FontSize > 80)
            {
                TorraVia.Workspace.FontSize = 12;
            }
            // This is a lower limit, not a reset: 0 and 1 become 2, while 2 or more is left as
            // loaded.
            if(Online_Bar < 2)
            {
                Online_Bar = 2;
            }
            // Heights below 32 are raised to exactly 32, so 20 becomes 32 and 100 stays 100.
            if(TorraVia.Workspace.NavPanelHeight < 32)
            {
                TorraVia.Workspace.NavPanelHeight = 32;
            }
        }
    }
}
