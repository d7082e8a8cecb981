/*
 * Provides shared dialog helpers for burn plugins: prompting the user for suitable disc media,
 * locking a drive path for a task, and handling the drive's eject button. PromptForMedia and
 * PromptForMediaWithText both pass to PromptForMediaHelper, which reads the disc in the drive and
 * picks a message from the NeedMediaType flags. For an erasable disc of the right kind it offers
 * to format it through DiscToolsDlg; otherwise it usually ejects the tray and shows an OK/Cancel
 * prompt, returning the message box result. When formatting is declined or fails, the helper
 * ejects the disc and calls itself with the disc forced to a fresh DiscPxClass, so the disc is not
 * read again. HandleEjectButtonClick holds the path lock from TryLockPath only while it moves the
 * tray, and TryLockPath puts the task UI into an error prompt when the lock cannot be taken.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Valletra.PluginFramework;
using RCEngineLib;
using PelvaNia.Framework;
using Valletra.RCPlugin.RcBurnSupport;

namespace Valletra.RCPlugin.RcBurnSupport
{
    /// <summary>
    /// Some commonly used Dialogs for RC Burn Plugins
    /// </summary>
    public static class CommonBurnDlg
    {
        /// <summary>
        /// A dialog to prompt for correct media
        /// use this when we need to choose the media first
        /// </summary>
        /// <param name="taskUI"></param>
        /// <param name="drive"></param>
        /// <param name="MediaNeeded"></param>
        /// <returns>DialogResult</returns>
        public static MessageBoxResult PromptForMedia(TaskUI taskUI, DrivePx drive, NeedMediaType MediaNeeded)
        {
            // The empty text makes the helper build its message from MediaNeeded and the drive
            // description, and false means the disc actually in the drive is read.
            return PromptForMediaWithText(taskUI, drive, "", MediaNeeded);
        }

        /// <summary>
        /// A dialog to prompt for correct media
        /// use this when we need to choose the media first
        /// </summary>
        /// <param name="taskUI"></param>
        /// <param name="drive"></param>
        /// <param name="CustomText">Most need a custom message - Pass empty string to use default</param>
        /// <param name="MediaNeeded"></param>
        /// <returns>DialogResult</returns>
        public static MessageBoxResult PromptForMediaWithText(TaskUI taskUI, DrivePx drive, string CustomText, NeedMediaType MediaNeeded)
        {
            // The force flag starts false; only the helper sets it to true, when it calls itself
            // after a format was declined or failed.
            return PromptForMediaHelper(taskUI, drive, CustomText, MediaNeeded, false);
        }



        /// <summary>
        /// Internal function to handle the case where we want to prompt for media.
        /// This function will attempt to loop one more time so that the user can see a new
        /// message when the underlying conditions should be different.
        /// </summary>
        /// <param name="taskUI"></param>
        /// <param name="drive"></param>
        /// <param name="MediaNeeded"></param>
        /// <param name="bForceMediaInvalid">Used to decide whether to loop up new media or use invalid media automatically</param>
        /// <returns></returns>
        static MessageBoxResult PromptForMediaHelper(TaskUI taskUI, DrivePx drive, string CustomText, NeedMediaType MediaNeeded, bool bForceMediaInvalid)
        {
            // Cancel is the default result, so an unavailable drive and any exception caught below
            // both give Cancel unless a branch has already stored another result.
            MessageBoxResult finaldlgresult = MessageBoxResult.Cancel;
            // Every message box below goes through this plugin manager, with taskUI as the owner
            // of the prompt.
            PluginMgr mgr = PluginMgr.Current;

            try
            {
                string mediaID;
                // An unavailable drive ends the prompt at once with no dialog; the media ID that
                // comes back is not used.
                if (drive.IsAvailable(out mediaID) == false)
                {
                    return finaldlgresult; // Cancel
                }

                // The used-disc info type is what get_Disc is asked for when the real disc is
                // read.
                DiscInfoType DiscInfoType = RCEngineLib.DiscInfoType.DiscInfo_Used;
                // Both branches below replace this instance, so this first object is never read.
                DiscPx disc = new DiscPxClass();

                // This is the second call to this function (the theory being that the user will
                // have had a chance to put in an empty disc since the last time and should see any new message
                // described and not just a continued prompt for no disc

                // Get the current disc
                if (!bForceMediaInvalid)
                {
                    // Intially, true state of disc.
                    disc = (DiscPx) drive.get_Disc(DiscInfoType);
                }
                else
                {
                    // Media is forced to invalid.
                    disc = new DiscPxClass();
                }

                // Only the last prompt branch reads strMsg2, and only when the disc is valid and
                // blank, where it adds a second line under the insert message.
                string strMsg2 = "";
                // A disc object that is valid but reports no physical media and no or unknown
                // logical media gets the invalid-disc text.
                if ((disc.Valid) &&
                    ((disc.PhysicalType == MediaPhysicalType.NoMediaPhysical)) &&
                    ((disc.LogicalType == MediaLogicalType.NoMediaLogical) || 
                        (disc.LogicalType == MediaLogicalType.UnknownMedia)))
                {
                    strMsg2 = PelvaNia.Properties.Resources.RcsDiscInvalid;
                    strMsg2 += "\n";
                }

                else if ((disc.Valid) && ((MediaNeeded & NeedMediaType.PROMPT_BLANK_MEDIA) != 0))
                {
                    if ((disc.LogicalType != MediaLogicalType.NoMediaLogical) && (disc.LogicalType != MediaLogicalType.BlankMedia))
                    {
                        strMsg2 = PelvaNia.Properties.Resources.RcsDiscNotBlank;
                        strMsg2 += " ";
                    }
                }

                bool bEraseMedia = false;
                string strMsg = "";
                MessageBoxResult dlgResult;

                // This check comes before any flag is looked at: a valid disc whose RWCompatible
                // is false is ejected and answered with a warning, and its OK/Cancel result is
                // returned as is.
                if ((disc.Valid) && (disc.RWCompatible == false))
                {
                    strMsg = PelvaNia.Properties.Resources.RcsHSCDRW;
                    drive.Eject(false);
                    finaldlgresult = mgr.ShowMessageBox(taskUI, strMsg,MessageBoxButton.OKCancel,MessageBoxImage.Warning);


                }
                else if ((MediaNeeded & NeedMediaType.PROMPT_BLANK_MEDIA) != 0)
                {


                    // Only branches that find a valid (or, for CD_ONLY, non-DVD non-BD) erasable
                    // disc of the wanted kind set this to true, and then the format question
                    // replaces the insert prompt.
                    bEraseMedia = false;

                    // The plus family here covers the DVD+R and DVD+RW bits and also
                    // CD_RWMedia_HS, both for what the drive supports and for the disc type below.
                    bool bPlusDrive = (drive.SupportedMedia & MediaPhysicalType.DVD_PLUS_RMedia) != 0 ||
                        (drive.SupportedMedia & MediaPhysicalType.DVD_PLUS_RWMedia) != 0 ||
                        (drive.SupportedMedia & MediaPhysicalType.CD_RWMedia_HS) != 0;

                    bool bPlusDisc = disc.PhysicalType == MediaPhysicalType.DVD_PLUS_RMedia ||
                        disc.PhysicalType == MediaPhysicalType.DVD_PLUS_RWMedia ||
                        disc.PhysicalType == MediaPhysicalType.CD_RWMedia_HS;

                    bool bMinusDrive = (drive.SupportedMedia & MediaPhysicalType.DVD_MINUS_RMedia) != 0 ||
                        (drive.SupportedMedia & MediaPhysicalType.DVD_MINUS_RWMedia) != 0 ||
                        (drive.SupportedMedia & MediaPhysicalType.DVD_MINUS_R_DL_SequentialMedia) != 0;


                    bool bMinusDisc = disc.PhysicalType == MediaPhysicalType.DVD_MINUS_RWMedia ||
                        disc.PhysicalType == MediaPhysicalType.DVD_MINUS_RMedia ||
                        disc.PhysicalType == MediaPhysicalType.DVD_MINUS_R_DL_SequentialMedia;


                    // These two family checks come before every media flag, so a DVD-R disc in a
                    // drive with no minus support gets the mismatch text whatever MediaNeeded asks
                    // for.
                    if (bMinusDisc && !bMinusDrive)
                    {
                        // The same resource serves both cases with the disc family, the other
                        // family and the drive description; a DVD-RW disc in a plus-only drive
                        // formats with "-", "+" and the description.
                        strMsg = String.Format( Properties.Resources.BurnSupport_MMC4_NeedPlusDisc, "-", "+", drive.Description);
                    }

                    else if (bPlusDisc && !bPlusDrive)
                    {
                        strMsg = String.Format(Properties.Resources.BurnSupport_MMC4_NeedPlusDisc, "+", "-", drive.Description);
                    }


                    else if ((MediaNeeded & NeedMediaType.CD) != 0)
                    {
                        // With the CD flag, any valid erasable disc, of whatever type, leads to
                        // the format question.
                        if ((disc.Valid) && disc.Erasable)
                        {
                            bEraseMedia = true;
                        }
                        else
                        {
                            strMsg = PelvaNia.Properties.Resources.RcsInsertBlankDisc;
                        }
                    }

                    else if ((MediaNeeded & NeedMediaType.CD_ONLY) != 0)
                    {
                        // Under CD_ONLY the disc must be erasable and neither DVD nor BD; Valid is
                        // not checked in this branch.
                        if ((disc.Erasable == true) && (disc.DVD == false) && (disc.BD == false))
                        {
                            bEraseMedia = true;
                        }
                        else
                        {
                            // Passing "{0}" as the second argument keeps a {0} placeholder in
                            // strMsg, which the AppendFormat in the insert prompt later fills with
                            // drive.Description unless CustomText is given.
                            strMsg = String.Format(PelvaNia.Properties.Resources.RcsInsertBlank, "CD", "{0}");
                        }
                    }



                    // Check for DVD9 first becuase its two flags are a superset (unsigned enum types)
                    else if ((MediaNeeded & NeedMediaType.DVD9) != 0)
                    {
                        // Since DVD9 is checked before DVD_PLUS and DVD_MINUS, those two flags
                        // only pick the DL wording here: DVD9 with DVD_PLUS asks for "DVD+R DL".
                        if ((disc.Valid) && (disc.Erasable) && (disc.DVD9))
                        {
                            bEraseMedia = true;
                        }
                        else if ((MediaNeeded & NeedMediaType.DVD_PLUS) != 0)
                        {
                            strMsg = String.Format(PelvaNia.Properties.Resources.RcsInsertBlank, "DVD+R DL", "{0}");
                        }
                        else if ((MediaNeeded & NeedMediaType.DVD_MINUS) != 0)
                        {
                            strMsg = String.Format(PelvaNia.Properties.Resources.RcsInsertBlank, "DVD-R DL", "{0}");
                        }
                        else
                        {
                            strMsg = String.Format(PelvaNia.Properties.Resources.RcsInsertBlank, "DVD R DL", "{0}");
                        }
                    }
                    else if ((((MediaNeeded & NeedMediaType.DVD_RW) != 0)) &&
                         ((MediaNeeded & NeedMediaType.DVD_ONLY) != 0))
                    {
                        // This branch needs both DVD_RW and DVD_ONLY; with only DVD_ONLY the later
                        // DVD_ONLY branch answers instead.
                        if ((disc.Valid) && (disc.Erasable) && (disc.DVD))
                        {
                            bEraseMedia = true;
                        }
                        else
                        {
                            strMsg = String.Format(PelvaNia.Properties.Resources.RcsInsertBlank, "DVD RW", "{0}");
                        }
                    }

                    else if ((MediaNeeded & NeedMediaType.DVD_PLUS) != 0)
                    {
                        // The recordable keyword always asks for a write-once DVD+R and never
                        // offers a format, even when the disc in the drive is erasable.
                        if ((MediaNeeded & NeedMediaType.DVD_RECORDABLE_KEYWORD) != 0)
                        {
                            strMsg = String.Format(PelvaNia.Properties.Resources.RcsInsertBlankAODisc, "DVD+R", "{0}");
                        }
                        else if ((MediaNeeded & NeedMediaType.DVD_RW) != 0)
                        {
                            if ((disc.Valid) && (disc.Erasable) && (disc.PhysicalType == MediaPhysicalType.DVD_PLUS_RWMedia))
                            {
                                bEraseMedia = true;
                            }
                            else
                            {
                                strMsg = String.Format(PelvaNia.Properties.Resources.RcsInsertBlank, "DVD+RW", "{0}");
                            }
                        }
                        else
                        {
                            // Without DVD_RW only a DVD+RW disc can be formatted, yet the insert
                            // text names both DVD+R and DVD+RW.
                            if ((disc.Valid) && (disc.Erasable) &&
                                (disc.PhysicalType == MediaPhysicalType.DVD_PLUS_RWMedia))
                            {
                                bEraseMedia = true;
                            }
                            else
                            {
                                strMsg = String.Format(PelvaNia.Properties.Resources.RcsInsertBlank, "DVD+R/RW", "{0}");
                            }
                        }
                    }
                    else if ((MediaNeeded & NeedMediaType.DVD_MINUS) != 0)
                    {
                        if ((MediaNeeded & NeedMediaType.DVD_RECORDABLE_KEYWORD) != 0)
                        {
                            strMsg = String.Format(PelvaNia.Properties.Resources.RcsInsertBlankAODisc, "DVD-R", "{0}");
                        }
                        else if ((MediaNeeded & NeedMediaType.DVD_RW) != 0)
                        {
                            if ((disc.Valid) && disc.Erasable && (disc.PhysicalType == MediaPhysicalType.DVD_MINUS_RWMedia))
                            {
                                bEraseMedia = true;
                            }
                            else
                            {
                                strMsg = String.Format(PelvaNia.Properties.Resources.RcsInsertBlank, "DVD-RW", "{0}");
                            }
                        }
                        else
                        {
                            // The minus branch mirrors the plus branch: only a DVD-RW disc
                            // qualifies for erase, and the text names DVD-R/RW.
                            if ((disc.Valid) && disc.Erasable && (disc.PhysicalType == MediaPhysicalType.DVD_MINUS_RWMedia))
                            {
                                bEraseMedia = true;
                            }
                            else
                            {
                                strMsg = String.Format(PelvaNia.Properties.Resources.RcsInsertBlank, "DVD-R/RW", "{0}");
                            }
                        }
                    }
                    else if ((((MediaNeeded & NeedMediaType.DVD_RECORDABLE_KEYWORD) != 0)) ||
                             ((MediaNeeded & NeedMediaType.DVD_MINUS_R) != 0) &&
                             ((MediaNeeded & NeedMediaType.DVD_PLUS_R) != 0))
                    {
                        // Because && binds tighter than ||, this branch runs for
                        // DVD_RECORDABLE_KEYWORD alone or for DVD_MINUS_R together with
                        // DVD_PLUS_R.
                        strMsg = String.Format(PelvaNia.Properties.Resources.RcsInsertBlankAODisc, "DVD R", "{0}");
                    }
                    else if ((MediaNeeded & NeedMediaType.DVD_MINUS_R) != 0)
                    {
                        // DVD_MINUS_R alone prompts for a DVD-R only when a valid disc reports no
                        // physical media; any disc present gives the not-supported text.
                        if ((disc.Valid) && (disc.PhysicalType == MediaPhysicalType.NoMediaPhysical))
                        {
                            strMsg = String.Format(PelvaNia.Properties.Resources.RcsInsertBlankAODisc, "DVD-R", "{0}");
                        }
                        else
                        {
                            strMsg = PelvaNia.Properties.Resources.RcsNotSupported;
                        }
                    }
                    else if ((MediaNeeded & NeedMediaType.DVD_PLUS_R) != 0)
                    {
                        if ((disc.Valid) && (disc.PhysicalType == MediaPhysicalType.NoMediaPhysical))
                        {
                            strMsg = String.Format(PelvaNia.Properties.Resources.RcsInsertBlankAODisc, "DVD+R", "{0}");
                        }
                        else
                        {
                            strMsg = PelvaNia.Properties.Resources.RcsNotSupported;
                        }
                    }
                    else if ((MediaNeeded & NeedMediaType.DVD_ONLY) != 0)
                    {
                        if ((disc.Valid) && (disc.Erasable) && (disc.DVD))
                        {
                            bEraseMedia = true;
                        }
                        else
                        {
                            strMsg = String.Format(PelvaNia.Properties.Resources.RcsInsertBlankAODisc, "DVD", "{0}");
                        }
                    }
                    else if ((((MediaNeeded & NeedMediaType.BD_25) != 0)) ||
                             ((MediaNeeded & NeedMediaType.BD_25_RW) != 0) &&
                             ((MediaNeeded & NeedMediaType.BD_25_RE) != 0))
                    {
                        // The branch condition reads BD_25 or (BD_25_RW and BD_25_RE), since &&
                        // binds first; only a BD-RE 25 disc qualifies for erase.
                        if ((disc.Valid) && (disc.Erasable) && (disc.PhysicalType == MediaPhysicalType.BD_RE25Media))
                        {
                            bEraseMedia = true;
                        }
                        else
                        {
                            strMsg = String.Format(PelvaNia.Properties.Resources.RcsInsertBlank, "BD-R/RE", "{0}");
                        }
                    }
                    else if ((MediaNeeded & NeedMediaType.BD_25_RW) != 0)
                    {
                        // BD_25_RW alone never offers a format and always asks for BD-R.
                        strMsg = String.Format(PelvaNia.Properties.Resources.RcsInsertBlank, "BD-R", "{0}");
                    }
                    else if ((MediaNeeded & NeedMediaType.BD_25_RE) != 0)
                    {
                        if ((disc.Valid) && (disc.Erasable) && (disc.PhysicalType == MediaPhysicalType.BD_RE25Media))
                        {
                            bEraseMedia = true;
                        }
                        else
                        {
                            strMsg = String.Format(PelvaNia.Properties.Resources.RcsInsertBlank, "BD-RE", "{0}");
                        }
                    }
                    else
                    {
                        // No media flag matched, so the user sees the not-supported text, with the
                        // tray ejected before the prompt.
                        strMsg = PelvaNia.Properties.Resources.RcsNotSupported;
                    }

                    //////////////////////////
                    // Ask to format if needed
                    //////////////////////////
                    if (bEraseMedia)
                    {
                        // dvdr-dl ismedia not formatted conditional 
                        bool bRWDLSeperateErase = ((MediaNeeded & NeedMediaType.DVD_MINUS_R_DL) != 0 &&
                                                   (disc.PhysicalType == MediaPhysicalType.DVD_MINUS_RWMedia));

                        // A DVD-RW disc while a DVD-R DL is wanted gets its own format text here
                        // and the SHORT_FORMAT_DVDRWDL task below.
                        if (bRWDLSeperateErase)
                        {
                            strMsg = PelvaNia.Properties.Resources.RcsFormatNonBlankDVDRW;
                        }
                        else
                        {
                            // The newline goes in as a format argument, so the CD-RW text is split
                            // across lines by System.Environment.NewLine.
                            strMsg = String.Format(PelvaNia.Properties.Resources.RcsFormatNonBlankCDRW, System.Environment.NewLine);
                        }
                        dlgResult = mgr.ShowMessageBox(taskUI, strMsg, MessageBoxButton.YesNo,MessageBoxImage.Question);

                        // With NO_FULL_FORMAT a Yes turns into OK without opening the disc tools
                        // dialog, and a No turns into Cancel.
                        if ((MediaNeeded & NeedMediaType.NO_FULL_FORMAT) != 0)
                        {
                            if (MessageBoxResult.Yes == dlgResult)
                            {
                                finaldlgresult = MessageBoxResult.OK;
                            }
                            else
                            {
                                finaldlgresult = MessageBoxResult.Cancel;
                            }
                        }
                        else if (MessageBoxResult.Yes == dlgResult)
                        {
                            DiscToolsDlg DiscToolsDlg;
                            if (bRWDLSeperateErase)
                            {
                                DiscToolsDlg = new DiscToolsDlg(taskUI, drive, ToolTaskType.SHORT_FORMAT_DVDRWDL);
                            }
                            else
                            {
                                DiscToolsDlg = new DiscToolsDlg(taskUI, drive, ToolTaskType.SHORT_FORMAT);
                            }
                            // ShowDialog blocks until the format task ends, so its result can be
                            // read on the next line.
                            DiscToolsDlg.ShowDialog();
                            // Only results other than NOERROR and UserCancelled count as failure;
                            // either of those two sets OK.
                            if ((DiscToolsDlgResult.NOERROR != DiscToolsDlg.DiscToolsDlgResult) &&
                                (DiscToolsDlgResult.UserCancelled != DiscToolsDlg.DiscToolsDlgResult))
                            {
                                if (DiscToolsDlgResult.IncompatibleMedia == DiscToolsDlg.DiscToolsDlgResult)
                                {
                                    mgr.ShowMessageBox(taskUI, PelvaNia.Properties.Resources.RcsErrIncompatibleMedia, MessageBoxButton.OK, MessageBoxImage.Error);
                                }
                                else
                                {
                                    mgr.ShowMessageBox(taskUI, PelvaNia.Properties.Resources.RcsErrErase, MessageBoxButton.OK, MessageBoxImage.Error);
                                }

                                // This Cancel, like a declined format, leads to the eject and the
                                // new call below.
                                finaldlgresult = MessageBoxResult.Cancel; // Eject Disc
                            }
                            else
                            {
                                finaldlgresult = MessageBoxResult.OK;
                            }
                        }
                        else
                        {
                            finaldlgresult = MessageBoxResult.Cancel;
                        }

                        // A declined or failed format ejects the disc and starts over with
                        // bForceMediaInvalid true, so the new call builds its disc from new
                        // DiscPxClass instead of reading the drive; its result becomes this call's
                        // result.
                        if (finaldlgresult == MessageBoxResult.Cancel)
                        {
                            drive.Eject(false);
                            return PromptForMediaHelper(taskUI, drive, CustomText, MediaNeeded, true);
                        }
                    }
                    else
                    {
                        // CustomText, when not empty, replaces the computed message entirely, so
                        // drive.Description is not inserted then.
                        StringBuilder strMessage2 = new StringBuilder();
                        if (string.IsNullOrEmpty(CustomText))
                        {
                            // AppendFormat fills the {0} that the insert texts above kept with the
                            // drive description.
                            strMessage2.AppendFormat(strMsg, drive.Description); // Inserted Media
                        }
                        else
                        {
                            strMessage2.Append(CustomText);
                        }
                        // The tray is ejected before the prompt appears, so OK or Cancel is
                        // answered after the user can swap the disc.
                        drive.Eject(false);
                        finaldlgresult = mgr.ShowMessageBox(taskUI, strMessage2.ToString(), MessageBoxButton.OKCancel,MessageBoxImage.Asterisk);
                    }
                }
                else if ((MediaNeeded & NeedMediaType.PROMPT_FINALIZE_APPEND_MEDIA) != 0)
                {
                    // The remaining prompt flags are checked in this order, and the first one set
                    // decides the message; each ejects the tray before asking.
                    drive.Eject(false);
                    finaldlgresult = mgr.ShowMessageBox(taskUI, PelvaNia.Properties.Resources.RcsInsertFinalizeAppendMedia, MessageBoxButton.OKCancel,MessageBoxImage.Asterisk);
                }
                else if ((MediaNeeded & NeedMediaType.PROMPT_ERASE_MEDIA) != 0)
                {
                    drive.Eject(false);
                    finaldlgresult = mgr.ShowMessageBox(taskUI, String.Format(PelvaNia.Properties.Resources.RcsInsertErase, drive.Description), MessageBoxButton.OKCancel,MessageBoxImage.Asterisk);
                }
                else if ((MediaNeeded & NeedMediaType.PROMPT_DATA_APPEND_MEDIA) != 0)
                {
                    drive.Eject(false);
                    finaldlgresult = mgr.ShowMessageBox(taskUI, PelvaNia.Properties.Resources.RcsInsertDataAppendMedia, MessageBoxButton.OKCancel,MessageBoxImage.Asterisk);
                }
                else
                {
                    // With no prompt flag set, a valid blank disc gets the no-blank-media text and
                    // anything else gets the plain insert-disc text.
                    StringBuilder strMessage = new StringBuilder();
                    if ((disc.Valid) && (disc.Blank))
                    {
                        strMessage.Append(String.Format(PelvaNia.Properties.Resources.RcsInsertNoBlankMedia, drive.Description));
                    }
                    else
                    {
                        strMessage.Append(String.Format(PelvaNia.Properties.Resources.RcsInsertDisc, drive.Description));
                    }
                    drive.Eject(false);
                    // The disc note from strMsg2 is added on its own line only for a valid blank
                    // disc, and only when it holds text.
                    if ((disc.Valid) && (disc.Blank) && (strMsg2.Length > 0))
                    {
                        strMessage.AppendLine();
                        strMessage.Append(strMsg2);
                    }
                    finaldlgresult = mgr.ShowMessageBox(taskUI, strMessage.ToString(), MessageBoxButton.OKCancel,MessageBoxImage.Asterisk);

                }
            }
            catch (Exception e)
            {
                // Exceptions are only logged, so the caller gets whatever result had been set
                // before the failure, Cancel by default.
                UTrace.TraceOut.Error(e);
            }

            return finaldlgresult;
        }



        #region Media Lock
        /// <summary>
        /// This function attempts to lock the drive path. If the lock cannot be acquired, the task UI is set
        /// to show an error prompt naming the task that uses the drive, and this function will return
        /// false.       
        /// </summary>
        /// <param name="drive"></param>
        /// <param name="taskUI"></param>
        /// <returns></returns>
        public static bool TryLockPath(DrivePx drive, RcTaskUI taskUI)
        {
            // A null taskUI, TaskInfo or drive returns false without touching the task UI.
            bool bRet = false;
            if (taskUI != null && taskUI.TaskInfo != null && drive != null)
            {
                string strError = string.Empty;
                // The lock is keyed by the task key and the drive path; on failure strError is
                // then used as the key of the task that holds it.
                if (PathLocker.LockPath(taskUI.TaskInfo.Key, drive.Path, out strError) == false)
                {
                    // Path lock failed - most likely this drive is already being used by another task
                    string strFile = drive.GetDescription(PluginMgr.Current.Language);
                    // The TaskList indexer is looked up with strError to get the holding task's
                    // display name for the message.
                    string strTask = PluginMgr.Current.TaskList[strError].DisplayName;
                    string strMsg = string.Format(PelvaNia.Properties.Resources.RcsInUseBy, strFile, strTask);
                    // ErrorData is reset before the buttons and text are set, so nothing from an
                    // earlier error stays behind.
                    taskUI.ErrorData.Reset();
                    taskUI.ErrorData.ErrorButtons = ErrorButtons.Button1 | ErrorButtons.Button3;
                    taskUI.ErrorData.Text = strMsg;
                    // The state is changed last, after ErrorData is fully set, to show the error
                    // prompt.
                    taskUI.TaskUIState = TaskUIState.Error_Prompt;
                }                
                else
                {
                    bRet = true;
                }            
            }
            return bRet;
        }
        #endregion //Media Lock

        #region EjectButtonClickHandler
        /// <summary>
        /// This function handles the Eject button click on the drive description ui
        /// In addition to handling the eject button, it will also lock for the scope of the function so that 
        /// the button will not be enabled if the drive is currently in use.
        /// </summary>
        /// <param name="drive"></param>
        /// <param name="task"></param>
        public static void HandleEjectButtonClick(DrivePx drive, RcTaskUI task)
        {   
            if (drive != null)
            {
                // If the lock fails, TryLockPath has already put the task into its error prompt,
                // and the tray is left as it is.
                if (TryLockPath(drive, task))
                {
                    // A loadable tray is ejected and an ejectable one is closed with waiting; any
                    // other tray state does nothing, and the lock is released in each case.
                    if (drive.TrayState == TrayStateType.LoadableTrayStateType)
                    {
                        // For loadable trays, EJECT
                        drive.Eject(false);
                    }
                    else if (drive.TrayState == TrayStateType.EjectableTrayStateType)
                    {
                        // for ejectable trays, CLOSE the CASE so we can use it
                        drive.Close(true); // bWait = true
                    }                    
                    
                    // Give up our lock
                    PathLocker.UnlockPath(task.TaskInfo.Key, drive.Path);
                }
            }
        }
        #endregion //EjectButtonClickHandler
    }
}
