using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Component used by the InfWorkshop user interface to supply status information during batch operations.
/// </summary>
namespace MeldeNex.InfWorkshop.BatchStatusBar 

{
    /// <summary>
    /// Status bar with textual and progress bar updates.
    /// </summary>
    public class BatchStatusBar : StatusBar	
    {
        /// <summary>
        /// Never assigned here, so Dispose only releases it if something else creates it.
        /// </summary>
        private System.ComponentModel.Container myComponents = null;

        private StatusBarPanel myExportingStatusBarPanel = new StatusBarPanel();
        private StatusBarPanel myFilenameStatusBarPanel = new StatusBarPanel();
        private StatusBarPanel myFilenumberStatusBarPanel = new StatusBarPanel();
        /// <summary>
        /// Owner-drawn panel; its bar is painted in OnDrawItem, not by the base status bar.
        /// </summary>
        private ProgressPanel myProgressPanel = new ProgressPanel();

        public BatchStatusBar()
        {
            InitializeComponent();

            myExportingStatusBarPanel.Text = "";

            // Spring lets the filename panel take all width the fixed-size panels leave over.
            myFilenameStatusBarPanel.AutoSize = StatusBarPanelAutoSize.Spring;

            myFilenumberStatusBarPanel.Text = "";

            myProgressPanel.Width = 200;

            // Panels appear left to right in the order added, so the progress bar is always
            // rightmost.
            Panels.Add(myExportingStatusBarPanel);

            Panels.Add(myFilenameStatusBarPanel);

            Panels.Add(myFilenumberStatusBarPanel);

            Panels.Add(myProgressPanel);

            SizingGrip = false;

            ShowPanels = true;
        }

        /// <summary>
        /// Clean up any resources being used by this instance .
        /// </summary>
        /// <param name="theIsDisposing">Flag which indicates if disposal is currently happening.</param>
        protected override void Dispose(bool theIsDisposing)
        {
            if (theIsDisposing && myComponents != null)
            {
                myComponents.Dispose();
            }

            base.Dispose(theIsDisposing);
        }

        /// <summary>
        /// Draws progress portion of a sub-drawn status bar panel.
        /// </summary>
        /// <param name="theStatusBarDrawItemEventArgs">Event information for drawing an individual status bar panel.</param>
        protected override void OnDrawItem(StatusBarDrawItemEventArgs theStatusBarDrawItemEventArgs) 
        {
            // Matches on the type name's ending rather than the type, so any panel class whose
            // name ends in "ProgressPanel" takes this branch and is cast below.
            if (theStatusBarDrawItemEventArgs.Panel.GetType().ToString().EndsWith("ProgressPanel"))
            {
                ProgressPanel aProgressPanel = (ProgressPanel) theStatusBarDrawItemEventArgs.Panel;

                // At or below Minimum nothing is filled and the base drawing runs instead.
                if (aProgressPanel.Value > aProgressPanel.Minimum)
                {
                    // Fill width is the share of Minimum..Maximum that Value has reached, e.g. 25
                    // of 0..100 on a 200-pixel panel fills 50 pixels.
                    int aWidth = (int) ((aProgressPanel.Value - aProgressPanel.Minimum) / (double) (aProgressPanel.Maximum - aProgressPanel.Minimum) * aProgressPanel.Width);

                    Rectangle aRectangle = theStatusBarDrawItemEventArgs.Bounds;

                    SolidBrush aBrush = new SolidBrush(aProgressPanel.ForeColor);

                    aRectangle.Width = aWidth;

                    // Only the Width is narrowed; the fill keeps the panel's left edge and full
                    // height.
                    Region aRegion = new Region(aRectangle);
                    theStatusBarDrawItemEventArgs.Graphics.FillRegion(aBrush, aRegion);

                    aRegion.Dispose();
                    aBrush.Dispose();
                }
                else
                {
                    base.OnDrawItem(theStatusBarDrawItemEventArgs);
                }
            }
            else
            {
                base.OnDrawItem(theStatusBarDrawItemEventArgs);
            }
        }

        /// <summary>
        /// Sets progress panel value.
        /// </summary>
        /// <param name="theValue">New progress panel value.</param>
        public void SetProgressValue(int theValue) 
        {
            // Out-of-range values are dropped silently with no repaint.
            if ((theValue >= myProgressPanel.Minimum) && (theValue <= myProgressPanel.Maximum))
            {
                myProgressPanel.Value = theValue;

                Invalidate();
            }
        }

        /// <summary>
        /// Sets progress panel maximum count.
        /// </summary>
        /// <param name="theMaximum">New progress panel maximum value.</param>
        public void SetProgressMaximum(int theMaximum)
        {
            // A maximum below the current minimum is ignored; Value is not clamped to the new
            // maximum.
            if (theMaximum >= myProgressPanel.Minimum)
            {
                myProgressPanel.Maximum = theMaximum;
            }
        }

        /// <summary>
        /// Sets progress panel minimum count.
        /// </summary>
        /// <param name="theMinimum">New progress panel minimum value.</param>
        public void SetProgressMinimum(int theMinimum)
        {
            // A minimum above the current maximum is ignored; Value is not raised to it.
            if (theMinimum <= myProgressPanel.Maximum)
            {
                myProgressPanel.Minimum = theMinimum;
            }
        }

        /// <summary>
        /// Resets progress panel minimum count.
        /// </summary>
        public void ResetProgress()
        {
            myProgressPanel.Value = myProgressPanel.Minimum;

            Invalidate();
        }

        /// <summary>
        /// Begin a batch export operation.
        /// </summary>
        public void BeginExport()
        {
            myExportingStatusBarPanel.Text = "Exporting";
        }

        /// <summary>
        /// End a batch export operation.
        /// </summary>
        public void EndExport()
        {
            myExportingStatusBarPanel.Text = "";
 
            myFilenameStatusBarPanel.Text = "";

            myFilenumberStatusBarPanel.Text = "";

            // Returns Value to Minimum; Minimum and Maximum stay as set for the next batch.
            myProgressPanel.Reset();

            Invalidate();
        }

        /// <summary>
        /// Increment progress bar for and update an file status information.
        /// </summary>
        /// <param name="theFilename">File being updated.</param>
        public void IncrementProgress(string theFilename)
        {
            // Unlike SetProgressValue, no range check: Value can pass Maximum, and the bar then
            // draws wider than the panel.
            myProgressPanel.Value++;

            myFilenameStatusBarPanel.Text = theFilename;

            myFilenameStatusBarPanel.Alignment = HorizontalAlignment.Right;
            
            // Shows the count after incrementing, e.g. the third call with Maximum 10 shows "3 of
            // 10".
            myFilenumberStatusBarPanel.Text = myProgressPanel.Value + " of " + myProgressPanel.Maximum;

            Invalidate();
        }

        private void InitializeComponent()
        {
            Size = new System.Drawing.Size(312, 24);
        }
    }
}
