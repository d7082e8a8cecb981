using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using RCEngineLib;
using Valletra.PluginFramework;
using PelvaNia.Framework;


namespace RcAudio
{
	/// <summary>
	/// Interaction logic for ConversionOptions.xaml
	/// </summary>
	public partial class ConversionOptions : RcTaskUI, ISettingsCallback
	{
		private CodecInfo[] EncoderList;

		public ConversionOptions()
		{
			InitializeComponent();

			System.Windows.Data.Binding appendBinding = new System.Windows.Data.Binding("AppendArtistAndAlbum");
			appendBinding.Source = Properties.Settings.Default;
			appendBinding.Mode = System.Windows.Data.BindingMode.TwoWay;
			// Explicit means toggling the box changes nothing until OnSave pushes the value, so
			// leaving without saving keeps the stored setting.
			appendBinding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.Explicit;
			AddArtistAlbumCheckBox.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, appendBinding);

			EncoderList = EncodersDecoders.EncoderList;
			// The type combo must be filled and a type selected before the quality combo can be
			// built for it.
			SetupTypesCombo();
			//Select the output type from settings.  We do this first because it will be used by the pop function below.
			SelectDefaultType();

			//Populate the quality combo and select the default setting.
			PopulateQualityCombo(TypeCombo.SelectedItem as CodecInfo);
			// The quality list has to exist before a default can be matched against its items.
			SelectDefaultQuality(TypeCombo.SelectedItem as CodecInfo);

			//Hook the type selection change so the correct quality options are shown.
			TypeCombo.SelectionChanged += new SelectionChangedEventHandler(TypeCombo_SelectionChanged);
			//Detect when the default settings are restored, and select the appropriate encoder/quality
			Properties.Settings.Default.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Default_PropertyChanged);
		}

		//Fire up the browser to the LAME encoder site when someone clicks on the link.
		private void LAMEEncoderLink_Click(object sender, RoutedEventArgs e)
		{
			System.Diagnostics.Process.Start("http://lame.sourceforge.net");
		}

		private void cmdBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// Only a HelpArgs parameter carries the Handled flag to report back whether help
			// opened.
			if (e.Parameter != null && e.Parameter is HelpArgs)
			{
				(e.Parameter as HelpArgs).Handled = Valletra.WPF.Utils.Help.LaunchHelp(@"Create_mp3s.chm::/rc_convert_options.html");
			}
		}


		void Default_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Only the type is reselected here; the quality list follows through
			// TypeCombo_SelectionChanged when the selection actually moves.
			if (e.PropertyName == "EncoderType")
			{
				SelectDefaultType();
			}
		}

		void TypeCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			PopulateQualityCombo(TypeCombo.SelectedItem as CodecInfo);
			SelectDefaultQuality(TypeCombo.SelectedItem as CodecInfo);
		}

		/// <summary>
		/// Select the default type in the type combo.
		/// </summary>
		void SelectDefaultType()
		{
			// The saved quality decides whether the VBR or CBR variant of the stored encoder type
			// is looked up.
			bool VBR = (Properties.Settings.Default.EncoderQuality & (int)EncoderQuality.VBR) == (int)EncoderQuality.VBR;
			//Select the default type based on our reg settings.
			TypeCombo.SelectedItem = EncodersDecoders.GetEncoderInfo(Properties.Settings.Default.EncoderType, VBR);

			//If the setting was bogus, select the last one.
			if (TypeCombo.SelectedIndex < 0 && TypeCombo.Items.Count > 0)
			{
				//Select the last one (which should be lossless if it's present).
				TypeCombo.SelectedIndex = TypeCombo.Items.Count -1;
			}
		}

		/// <summary>
		/// This method just populates the type combo box and the setup the little link.
		/// </summary>
		private void SetupTypesCombo()
		{

			foreach (CodecInfo ci in this.EncoderList)
			{
				TypeCombo.Items.Add(ci);

				// The link stays collapsed unless at least one MP3 or MP3PRO encoder is listed.
				if (ci.EncoderType == EncoderType.For_MP3 || ci.EncoderType == EncoderType.For_MP3PRO)
				{
					//Show the LAME link for the MP3 encoders.
					LAMEEncoderLink.Visibility = Visibility.Visible;
				}
			}
		}


		private void PopulateQualityCombo(CodecInfo encoderInfo)
		{
			// VBR is a flag bit OR'ed onto each quality level; for CBR encoders nothing is added,
			// so items carry the plain level and the saved value can be tested for the bit later.
			EncoderQuality cbr = encoderInfo.VBR ? EncoderQuality.VBR : 0;
			//Clear the combo box and then add only the items that have values specified.  The quality 
			//names will be "Poor", "Normal", etc.
			QualityCombo.Items.Clear();
			if (encoderInfo.EncoderQualities.Poor > 0)
			{
				QualityCombo.Items.Add(new EncoderQualitySetting(EncoderQuality.Poor | cbr, encoderInfo.EncoderQualities.Poor));
			}
			if (encoderInfo.EncoderQualities.Normal > 0)
			{
				QualityCombo.Items.Add(new EncoderQualitySetting(EncoderQuality.Normal | cbr, encoderInfo.EncoderQualities.Normal));
			}
			if (encoderInfo.EncoderQualities.Good > 0)
			{
				QualityCombo.Items.Add(new EncoderQualitySetting(EncoderQuality.Good | cbr, encoderInfo.EncoderQualities.Good));
			}
			if (encoderInfo.EncoderQualities.Better > 0)
			{
				QualityCombo.Items.Add(new EncoderQualitySetting(EncoderQuality.Better | cbr, encoderInfo.EncoderQualities.Better));
			}
			if (encoderInfo.EncoderQualities.Best > 0)
			{
				QualityCombo.Items.Add(new EncoderQualitySetting(EncoderQuality.Best | cbr, encoderInfo.EncoderQualities.Best));
			}
			// When the encoder defines no levels, a single disabled placeholder keeps the combo
			// non-empty, so OnSave always finds an EncoderQualitySetting to cast.
			if (QualityCombo.Items.Count == 0)
			{
				QualityCombo.Items.Add(new EncoderQualitySetting(cbr, 0));
				QualityCombo.SelectedIndex = 0;
				QualityCombo.IsEnabled = false;
			}
			else
			{
				QualityCombo.IsEnabled = true;
			}
		}

		void SelectDefaultQuality(CodecInfo encoderInfo)
		{
			//Select the default setting if it's contained in the possible quality levels,
			//variable bit rate or not.
			foreach (EncoderQualitySetting setting in QualityCombo.Items)
			{
				// A stored quality matches either when it equals this item once the encoder's VBR
				// flag is added, or when adding VBR to this item gives the stored value, so one
				// saved level carries across the CBR and VBR variants of a type.
				if ((int)setting.Quality == (Properties.Settings.Default.EncoderQuality | (int)(encoderInfo.VBR ? EncoderQuality.VBR : 0))
					|| (int)((int)setting.Quality | (int)EncoderQuality.VBR) == Properties.Settings.Default.EncoderQuality)
				{
					QualityCombo.SelectedItem = setting;
					return;
				}
			}
			//Select "Good" if the setting is wrong, or if there was no match between the two, then select the last one as a last resort.
			if (QualityCombo.SelectedIndex < 0)
			{
				if (QualityCombo.Items.Count > 0)
				{
					foreach (EncoderQualitySetting setting in QualityCombo.Items)
					{
						if ((int)setting.Quality == (int)EncoderQuality.Good || (int)setting.Quality == (int)(EncoderQuality.VBR | EncoderQuality.Good))
						{
							QualityCombo.SelectedItem = setting;
							return;
						}
					}
				}
			}
			if (QualityCombo.SelectedIndex < 0)
			{
				// With an empty list this sets -1 and nothing is selected.
				QualityCombo.SelectedIndex = QualityCombo.Items.Count - 1;
			}
			
		}
		#region ISettingsCallback Members

		public void OnSave()
		{
			//Remove our handler so we don't take input while we're saving settings.
			TypeCombo.SelectionChanged -= new SelectionChangedEventHandler(TypeCombo_SelectionChanged);

			// Commits the check box, which is otherwise held back by the explicit update trigger.
			AddArtistAlbumCheckBox.GetBindingExpression(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty).UpdateSource();
			Properties.Settings.Default.EncoderType = (TypeCombo.SelectedItem as CodecInfo).EncoderType;
			Properties.Settings.Default.EncoderQuality = (int)(QualityCombo.SelectedItem as EncoderQualitySetting).Quality;
			Properties.Settings.Default.Save();
		}

		public void OnRestoreDefaults()
		{
			bool VBR = (Properties.Settings.Default.EncoderQuality & (int)EncoderQuality.VBR) == (int)EncoderQuality.VBR;
			//check whether the current selection matches the stored encoder...
			bool settingChange = TypeCombo.SelectedItem == EncodersDecoders.GetEncoderInfo(Properties.Settings.Default.EncoderType, VBR);
			//restore settings...
			PluginMgr.Current.RestoreDefaultSettings(Properties.Settings.Default);
			//select the new quality setting if it matched
			if (settingChange)
			{
				// The VBR flag read before the reset is reused here to look up the restored
				// encoder type.
				SelectDefaultQuality(EncodersDecoders.GetEncoderInfo(Properties.Settings.Default.EncoderType, VBR));
			}

		}

		#endregion

		
	}
}
