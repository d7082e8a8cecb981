/*
 * Plays ding.wav when the acoustic-alert setting is on, taking the folder from a string value
 * under a local-machine registry key. A missing key, a non-string value or a missing file skips
 * playback silently. Playback exceptions are only traced, and Play returns without waiting for the
 * sound to finish.
 */
using System;
using System.IO;
using System.Media;
using System.Windows;
using Microsoft.Win32;

namespace Valletra.RCPlugin.RcBurnSupport
{
   public class BurnTaskHelper
   {
      const string _DingFileName = "ding.wav";

      public static void PlaybackDINGSound()
      {
         if (global::RcBurnSupport.Properties.Settings.Default.EnableAcousticAlert)
         {
            RegistryKey regKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Valletra\\EMC14\\Creator");
            if (regKey != null)
            {
               object obj = regKey.GetValue("Media");
               if (obj != null && obj is string)
               {
                  // The registry value is joined to the file name with no separator added, so it
                  // must already end with one.
                  string ding_file = ((string)obj) + _DingFileName;
                  if (File.Exists(ding_file))
                  {
                     SoundPlayer sndPlyr = new SoundPlayer();
                     sndPlyr.SoundLocation = ding_file;
                     try
                     {
                        sndPlyr.Play();
                     }
                     catch (Exception ex)
                     {
                        UTrace.TraceOut.Error(ex);
                     }
                  }
               }
            }
         }
      }
   }
}
