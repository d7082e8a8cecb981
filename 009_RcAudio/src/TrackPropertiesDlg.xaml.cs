/*
 * Edits track and album properties in one window. The constructor chooses which track fields are
 * editable, and the TrackInfo and AlbumInfo properties load values into the editors and read them
 * back out. The UPC box is filtered as the user types so it keeps only digits, at most 13 of them.
 * OK runs the ISRC and UPC format checks and closes only if both pass, and Result records which
 * button closed the window.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using RcAudio.Properties;

using Valletra.WPF.Utils;
using Valletra.WPF.Windows;
using Valletra.WPF.Windows.Controls;

namespace RcAudio
{
    public partial class TrackPropertiesDlg : Window
    {
        #region Public Member Variables

        /// <summary>
        /// The owner is the application's main window. The album editors are not touched by the
        /// enable flags and stay editable.
        /// </summary>
        public TrackPropertiesDlg(bool enableTitle, bool enableISRC, bool enablePerformer, bool enableComposer, bool enablePreGap)
        {
            this.Owner = Application.Current.MainWindow;

            InitializeComponent();

            TrackTitleEditor.IsEnabled = enableTitle;
            TrackISRCEditor.IsEnabled = enableISRC;
            TrackPerformerEditor.IsEnabled = enablePerformer;
            TrackComposerEditor.IsEnabled = enableComposer;

            TrackPreGapSpinner.Maximum = MAX_PREGAP_SECONDS;
            TrackPreGapSpinner.Minimum = MIN_PREGAP_SECONDS;
            // MULTI_VALUES (-1) lies below the 0 minimum. It is passed to the spinner together
            // with the multiple-values resource text as its out-of-range display.
            TrackPreGapSpinner.SetOutofRangeDisplayString(RcAudio.Properties.Resources.AudioCD_MultipleValues, MULTI_VALUES);
            TrackPreGapSpinner.IsEnabled = enablePreGap;

            // The handler is hooked after InitializeComponent, because AlbumUPCEditor exists only
            // once that call has created the controls.
            AlbumUPCEditor.TextChanged += new TextChangedEventHandler(AlbumUPCEditor_TextChanged);
        }

        public const int MULTI_VALUES = -1;
        private const int MAX_PREGAP_SECONDS = 20;
        private const int MIN_PREGAP_SECONDS = 0;

        /// <summary>
        /// Runs on every text change, including the changes it makes itself. Setting Text raises
        /// the event again, but the second pass finds only digits, at most 13, and changes nothing.
        /// </summary>
        private void AlbumUPCEditor_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox targetUPC = sender as TextBox;
            StringBuilder numberTextBuilder = new StringBuilder();

            char charForInput;
            int firstCaretIndex, numberCutOff, secondCaretIndex;
            string UPCHandlingString;

            string controlContent = targetUPC.Text;

            for (int index = 0; index < controlContent.Length; index++)
            {
                charForInput = controlContent[index];
                if ("0123456789".Contains(charForInput.ToString()))
                {
                    numberTextBuilder.Append(charForInput);
                }
            }

            // Coerce the input value into a numeric value.
            if (numberTextBuilder.ToString() != targetUPC.Text)
            {
                // The caret moves back by the number of characters removed. For example, "12a3"
                // with the caret at 4 becomes "123" with the caret at 3.
                firstCaretIndex = targetUPC.CaretIndex;
                numberCutOff = targetUPC.Text.Length - numberTextBuilder.Length;
                targetUPC.Text = numberTextBuilder.ToString();
                // If characters after the caret were removed this can go below zero, so it is
                // kept at zero or above.
                targetUPC.CaretIndex = Math.Max(0, firstCaretIndex - numberCutOff);
            }

            // Cuts the text to its first 13 digits and clamps the caret to the new end. Pasting 15
            // digits with the caret at 15 leaves 13 digits and the caret at 13.
            if (targetUPC.Text.Length > 13)
            {
                secondCaretIndex = targetUPC.CaretIndex;
                UPCHandlingString = targetUPC.Text.Trim();
                if (UPCHandlingString.Length > 13)
                {
                    UPCHandlingString = UPCHandlingString.Substring(0, 13);
                }
                targetUPC.Text = UPCHandlingString;
                if (secondCaretIndex > targetUPC.Text.Length)
                {
                    secondCaretIndex = targetUPC.Text.Length;
                }
                targetUPC.CaretIndex = secondCaretIndex;
            }
        }

        public void ExplainBtn_Click(Object sender, RoutedEventArgs e)
        {
            Help.LaunchHelp("cd_properties.chm::/rc_cd_props_using.html");
        }

        public void OKBtn_Click(Object sender, RoutedEventArgs e)
        {
            // ISRC is checked first and || short-circuits, so when both values are bad only the
            // ISRC message appears. The window stays open on any failure.
            if (CheckISRC() == false || CheckUPC() == false)
                return;

            this.Result = MessageBoxResult.OK;
            this.Close();
        }

        public void CancelBtn_Click(Object sender, RoutedEventArgs e)
        {
            this.Result = MessageBoxResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// The getter builds a new TrackInfo on each read, so edits to the returned object do not
        /// reach the dialog. The setter needs a non-null value.
        /// </summary>
        public TrackInfo TrackInfo
        {
            get
            {
                TrackInfo trackInfo = new TrackInfo();
                trackInfo.Title = TrackTitleEditor.Text;
                trackInfo.Performer = TrackPerformerEditor.Text;
                trackInfo.Composer = TrackComposerEditor.Text;
                trackInfo.ISRC = TrackISRCEditor.Text;
                // decimal.ToInt32 drops any fractional part of the spinner value.
                trackInfo.Pregap = decimal.ToInt32(TrackPreGapSpinner.Value);
                return trackInfo;

            }
            set
            {
                TrackTitleEditor.Text = value.Title; 
                TrackPerformerEditor.Text = value.Performer;
                TrackComposerEditor.Text = value.Composer;
                TrackISRCEditor.Text = value.ISRC; ;
                TrackPreGapSpinner.Value = value.Pregap;
            }
        }

        /// <summary>
        /// Assigning the UPC text here runs the digit filter, so non-digits in value.UPC are
        /// dropped and the text is cut to 13 digits.
        /// </summary>
        public AlbumInfo AlbumInfo
        {
            get
            {
                AlbumInfo albumInfo = new AlbumInfo();
                albumInfo.Title = AlbumTitleEditor.Text;
                albumInfo.Performer = AlbumPerformerEditor.Text;
                albumInfo.Composer = AlbumComposerEditor.Text;
                albumInfo.UPC = AlbumUPCEditor.Text;
                return albumInfo;
            }
            set
            {
                AlbumTitleEditor.Text = value.Title;
                AlbumPerformerEditor.Text = value.Performer;
                AlbumComposerEditor.Text = value.Composer;
                AlbumUPCEditor.Text = value.UPC;
            }
        }

        #endregion Public Member Variables

        /// <summary>
        /// Sets the same control state that the constructor's enablePreGap sets, so it can be
        /// changed after construction.
        /// </summary>
        public bool EnablePreGap
        {
            get
            {
                return this.TrackPreGapSpinner.IsEnabled;
            }

            set
            {
                this.TrackPreGapSpinner.IsEnabled = value;
            }
        }

        #region Private Member Functions
        // UPC must be empty or 13 digits
        private bool CheckUPC()
        {
            // The input filter already keeps only digits, so length alone decides. For example, 1
            // to 12 digits fails with the invalid-UPC message.
            string upcStr = AlbumUPCEditor.Text;
            bool valid = false;

            if (upcStr.Length == 0 || upcStr.Length == 13)
            {
                valid = true;
            }

            if (!valid)
            {
                MessageBoxWindow.Show(PelvaNia.Framework.RxCertificates.ProductName, RcAudio.Properties.Resources.AudioCD_InvalidUPC, MessageBoxButton.OK,
                                      MessageBoxImage.Error);
            }

            return valid;
        }

        // ISRC must be empty or 12 characters: the first 2 (country code) non-digits,
        // the last 7 (year + serial) digits
        private bool CheckISRC()
        {
            string isrcStr = TrackISRCEditor.Text;

            // empty is ok
            if (isrcStr.Length == 0)
                return true;

            bool valid = false;
            // Any length other than 0 or 12 is rejected, and positions 2 to 4 are never examined.
            // For example, "AB1230000001" passes because A and B are non-digits and "0000001" at
            // positions 5 to 11 is all digits.
            if (isrcStr.Length == 12)
            {
                // FIRST 2 country

                char[] digit = isrcStr.Substring(0, 2).ToCharArray();
                string CheckStr = "0123456789";

                // each of first 2 chars must be non-number
                if (!CheckStr.Contains(digit[0].ToString()) &&
                    !CheckStr.Contains(digit[1].ToString()))
                {
                    digit = isrcStr.Substring(5, 7).ToCharArray();
                    int index = 0;

                    // index reaches 7 only if the loop never breaks, that is, when all seven
                    // characters are digits.
                    for (index = 0; index < 7; index++)
                    {
                        if (!CheckStr.Contains(digit[index].ToString()))
                            break;
                    }
                    // every char for this index must be a number
                    if (index == 7)
                    {
                        valid = true;
                    }
                }
            }

            if (!valid)
            {
                MessageBoxWindow.Show(PelvaNia.Framework.RxCertificates.ProductName, RcAudio.Properties.Resources.AudioCD_InvalidISRC, MessageBoxButton.OK,
                                      MessageBoxImage.Error);
            }

            return valid;
        }
        #endregion Private Member Functions

        #region Properties

        public MessageBoxResult Result
        {
            get { return _Result; }
            private set { _Result = value; }
        }
        /// <summary>
        /// Starts as Cancel, so a window closed without either button reports Cancel.
        /// </summary>
        private MessageBoxResult _Result = MessageBoxResult.Cancel;

        #endregion Properties

    }
}
