using System;
using System.Collections.Generic;
using System.Windows.Forms;

using RalteRia;

/// <summary>
/// This class contains the common utility methods to be called by the UI forms of current project.
/// </summary>
public static class CUIDisplayUtilities
{
    /// <summary>
    /// Method for doing font adjustments on the given label
    /// so that the given text is displayed on the current label field using the
    /// 2 given display labels.
    /// </summary>
    /// <param name="f_hToDisplayString">Text to be displayed on the labels</param>
    /// <param name="f_hLblMainLabel">Display label 1.</param>
    /// <param name="f_hLblSecondLabel">Display label 2.</param>
    /// <param name="f_nParentWidth">The control which is Parent of these two labels.</param>
    public static void adjustTextOn2Labels(string f_hToDisplayString, Label f_hLblMainLabel, Label f_hLblSecondLabel, int f_nParentWidth)
    {
        Exception f_hExpMessage = null;
        string f_hStrSubString = null;
        int f_nFontSize = 0;
        int f_nLeftMargin = 0;
        string f_hStrTemp = null, f_hStrToDisplayString1 = null;
        int f_nToCheckForSpace = -1;

        //Check for Null 
        if (null == f_hToDisplayString || "" == f_hToDisplayString)
        {
            //Control never should come here
            return;
        }

        //If parent width is less than 0 no need to proceed so return from here
        if (0 >= f_nParentWidth)
        {
            //Control never should come here
            return;
        }

        // Put the whole text on the main label first so the width check runs on the full text.
        // Clear the second label so text left from an earlier call does not stay there.
        f_hLblMainLabel.Text = f_hToDisplayString;
        f_hLblSecondLabel.Text = "";

        //Copy left margin value and the label width to local variables
        try
        {
            f_nLeftMargin = f_hLblMainLabel.Left;
            f_nFontSize = f_hLblMainLabel.Width;

        }
        catch (Exception f_hObj)
        {
            f_hExpMessage = f_hObj;
            MessageBox.Show(f_hExpMessage.Message);
        }

        // The text is too wide when the label's right edge comes within 5 pixels of the parent's
        // width. Example: Left 10, Width 300, parent 310 gives 310 >= 305, so the text is split.
        if ((f_nLeftMargin + f_nFontSize) >= (f_nParentWidth - (5)))
        {
            f_hStrSubString = f_hToDisplayString;
            f_hStrToDisplayString1 = f_hToDisplayString;

            while ((f_nLeftMargin + f_nFontSize) > (f_nParentWidth - (5)))
            {
                f_hStrTemp = "";
                f_hStrTemp = f_hStrToDisplayString1;
                f_nToCheckForSpace = f_hStrTemp.LastIndexOf(' ');

                // LastIndexOf returns -1 when there is no space and 0 for a leading space. Both
                // end the loop, so a single long word stays whole on the main label.
                if (0 >= f_nToCheckForSpace)
                {
                    break;
                }

                f_hStrToDisplayString1 = f_hStrTemp.Substring(0, f_nToCheckForSpace);
                f_hLblMainLabel.Text = f_hStrToDisplayString1;

                // The second label always takes the rest of the original full text, so each pass
                // moves one more word down. Example: "Update all headsets now" first gives "Update
                // all headsets" / "now", then "Update all" / "headsets now".
                f_hLblSecondLabel.Text = f_hStrSubString.Substring(f_hStrToDisplayString1.Length, (f_hStrSubString.Length - f_hStrToDisplayString1.Length));
                f_hLblSecondLabel.Text = f_hLblSecondLabel.Text.Trim();

                // The loop ends only when the main label's new width fits or no space is left, so
                // the label's width has to follow its text.
                f_nLeftMargin = f_hLblMainLabel.Left;
                f_nFontSize = f_hLblMainLabel.Width;
            }
        }
    }

    /// <summary>
    /// Method for doing font adjustments on the given label
    /// so that the given text is displayed on the current label field using the
    /// 2 given display labels.
    /// </summary>
    /// <param name="f_hToDisplayString">Text to be displayed on the labels</param>
    /// <param name="f_hLblMainLabel">Display label 1.</param>
    /// <param name="f_hLblSecondLabel">Display label 2.</param>
    /// <param name="f_hCtrlLabelParent">The control which is Parent of these two labels.</param>
    public static void adjustTextOn2Labels(
        string f_hToDisplayString,
        Label f_hLblMainLabel,
        Label f_hLblSecondLabel,
        Control f_hCtrlLabelParent)
    {
        // Uses the parent control's current Width as the limit.
        adjustTextOn2Labels(f_hToDisplayString, f_hLblMainLabel, f_hLblSecondLabel, (f_hCtrlLabelParent.Width));
    }

    /// <summary>
    /// Method for getting the current version of the OS
    /// </summary>
    /// <returns>The current OS Version.</returns>
    public static OSVersion getCurrentOSVersion()
    {
        System.OperatingSystem f_hOsInformation = null;
        OSVersion f_hOsVer = OSVersion.VERSION_INVALID;


        f_hOsInformation = System.Environment.OSVersion;

        // Any platform other than Win32NT returns VERSION_INVALID.
        if (System.PlatformID.Win32NT == f_hOsInformation.Platform)
        {
            // Major 5 with minor 1 gives VERSION_XP, and any other minor under major 5 gives
            // VERSION_XP64.
            if ((f_hOsInformation.Version.Major) == 5)//XP
            {
                if ((f_hOsInformation.Version.Minor) == 1)//XP
                {
                    f_hOsVer = OSVersion.VERSION_XP;
                }
                else//XP 64 bit & server versions
                {
                    f_hOsVer = OSVersion.VERSION_XP64;
                }
            }
            else
            {
                // Only the minor number is checked here, whatever the major. So 6.0 or 10.0 give
                // VISTA, and 6.1 or 6.2 give WIN7.
                if ((f_hOsInformation.Version.Minor) == (0))//Vista
                {
                    f_hOsVer = OSVersion.VERSION_VISTA;
                }
                else
                {
                    f_hOsVer = OSVersion.VERSION_WIN7;
                }
            }
        }
        return f_hOsVer;
    }//End of function getCurrentOSVersion(..)


    /// <summary>
    /// Method to adjust the display labels passed
    /// positions so as to show in the centre of given container width.
    /// </summary>
    /// <param name="f_hlstLabels">The Labels list.</param>
    /// <param name="f_nParentWidth">Width of the parent in which these 2 labels are placed.</param>
    /// <returns>To which position the label has to be placed so that alignment will be in the centre of the parent container.</returns>
    public static int getStartingLabelsLeft(List<Label> f_hlstLabels, int f_nParentWidth)
    {
        int f_nTotalLabelsWidth = 0, f_nLabelStartPos = 0;
        Label f_hTmpLabel = null;
        Label f_hFirstLabel = null;

        //Check for Null 
        if (null == f_hlstLabels || 0 >= f_nParentWidth)
        {
            return 0;
        }

        if (0 < f_hlstLabels.Count)
        {
            f_hFirstLabel = f_hlstLabels[0];
            f_nLabelStartPos = f_hFirstLabel.Left;

            foreach (Label f_hTmpLbl in f_hlstLabels)
            {
                f_hTmpLabel = f_hTmpLbl;
                f_nTotalLabelsWidth += (f_hTmpLabel.Width);
            }

            // The left edge that centres all the labels side by side. Example: parent 400, labels
            // 120 and 80 give (400 - 200) / 2 = 100. Labels wider than the parent give a negative
            // value, and an empty list gives 0.
            f_nLabelStartPos = (f_nParentWidth - (f_nTotalLabelsWidth)) / 2;
        }

        return f_nLabelStartPos;
    }
}
