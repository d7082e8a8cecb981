using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

using PelvaNia.Framework;
using Valletra.PluginFramework;

using Valletra.WPF.Utils;
using Valletra.WPF.Windows.Controls;
using Valletra.RCPlugin.RcBurnSupport;
using System.Collections;

namespace RcAudio
{
    /// <summary>
    /// Interaction logic for QuickFindOptions.xaml
    /// </summary>
    public partial class QuickFindOptions : RcTaskUI, ISettingsCallback
    {
        private static int MAX_HIDETIME = 180;
        private static int MIN_HIDETIME = 1;
        public QuickFindOptions()
        {
            try
            {
                InitializeComponent();

                //
                // Hide short files option - on the Quick Find page of JukeboxDiscOptions.
                Binding b3 = new Binding("HideFilesShorterThan");
                b3.Source = RcAudio.Properties.Settings.Default;
                b3.Mode = BindingMode.TwoWay;
                // Edits stay in the check box until OnSave pushes them, so closing without saving
                // leaves the setting unchanged.
                b3.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
                HideFilesShorterThanCheckBox.SetBinding(CheckBox.IsCheckedProperty, b3);
                

                Binding b4 = new Binding("HideFilesShorterThanValue");
                b4.Source = RcAudio.Properties.Settings.Default;
                b4.Mode = BindingMode.TwoWay;
                b4.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
                // Limits the spinner to 1–180. The limits are set before the binding is applied.
                HideFileShorterThanSpinner.Maximum = MAX_HIDETIME;
                HideFileShorterThanSpinner.Minimum = MIN_HIDETIME;
                HideFileShorterThanSpinner.SetBinding(NumericSpinner.ValueProperty, b4);
            

            }

            catch (Exception e)
            {
                UTrace.TraceOut.Error(e);
            }
        }
        #region Control Event Handlers
        private void cmdBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Handle Launch Help here.
            if (e.Parameter != null && e.Parameter is HelpArgs)
            {
                (e.Parameter as HelpArgs).Handled = Help.LaunchHelp("Audio.chm::/rc_audio_options.html");
            }
        }
        private void OnHideFilesShorterThanChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;

            int textboxCurCharIdx = textBox.CaretIndex;

            // Remove any non digit characters from the 
            // textbox.

            int nonChars = 0;

            Char[] newTxt = textBox.Text.ToCharArray();
            Queue validChars = new Queue();

            foreach (Char c in newTxt)
            {  
                if (Char.IsDigit(c))
                    validChars.Enqueue(c);
                else
                    nonChars++;
            }

            // Do nothing if no non-valid characters were
            // typed.
            if (nonChars == 0) 
                return;

            // Otherwise build up a new text string
            // with only digits.
            StringBuilder digitsTxt = new StringBuilder();

            while (validChars.Count > 0)
            {
                digitsTxt.Append(validChars.Dequeue().ToString());
            }

            // Set the textbox to contain only digits:

            textBox.Text = digitsTxt.ToString();

            // Move the caret back to where the user originally
            // typed in in the textbox.
            // This keeps the user interaction as smooth as possible.
            textBox.CaretIndex = textboxCurCharIdx - nonChars;

        }

        #endregion 

        public void OnSave()
        {
            HideFilesShorterThanCheckBox.GetBindingExpression(CheckBox.IsCheckedProperty).UpdateSource();
            // The check box is always written back. The spinner value is written only while the
            // spinner is enabled.
            if (HideFileShorterThanSpinner.IsEnabled)
                HideFileShorterThanSpinner.GetBindingExpression(NumericSpinner.ValueProperty).UpdateSource();
            // Persists the settings. Without this call the updated values last only for the
            // current session.
            RcAudio.Properties.Settings.Default.Save();
        }

        public void OnRestoreDefaults()
        {
            PluginMgr.Current.RestoreDefaultSettings(RcAudio.Properties.Settings.Default);
        }
    }
}
