using System.Drawing;
using System.Windows.Forms;

namespace MeldeNex.InfWorkshop.BatchStatusBar
{
    /// <summary>
    /// A status bar panel to indicate status with a progress bar.
    /// </summary>
    internal class ProgressPanel :  StatusBarPanel 
    {
        /// <summary>
        /// Starts as the default colour but the constructor sets it to DarkBlue.
        /// </summary>
        private Color myColor;

        private int myMinimum = 0;
        private int myMaximum = 100;
        private int myValue = 0;

        public ProgressPanel()
        {
            // OwnerDraw makes the status bar raise DrawItem for this panel, which the bar uses to
            // paint progress.
            Style = StatusBarPanelStyle.OwnerDraw;
            // This ForeColor hides no base member; it only supplies the fill colour OnDrawItem
            // reads.
            ForeColor = Color.DarkBlue;
        }

        /// <summary>
        /// Minimum value of progress panel.
        /// </summary>
        public int Minimum
        {
            get
            {
                return myMinimum;
            }
            set
            {
                // No check against Maximum or Value here; BatchStatusBar's setters apply the range
                // rules.
                myMinimum = value;
            }
        }
        /// <summary>
        /// Maximum value of progress panel.
        /// </summary>
        public int Maximum
        {
            get
            {
                return myMaximum;
            }
            set
            {
                myMaximum = value;
            }
        }
        /// <summary>
        /// Current value of progress panel.
        /// </summary>
        public int Value
        {
            get
            {
                return myValue;
            }
            set
            {
                // Any value is stored; range checks live in BatchStatusBar.SetProgressValue only.
                myValue = value;
            }
        }
        /// <summary>
        /// Forecolor of the value indicator.
        /// </summary> 
        public Color ForeColor
        {
            get
            {
                return myColor;
            }
            set
            {
                myColor = value;
            }
        }

        /// <summary>
        /// Resets the progress panel to its default state.
        /// </summary>
        public void Reset()
        {
            // Minimum and Maximum are kept, so a following batch reuses the same range.
            myValue = myMinimum;
        }
    }
}
