/*
 * Shows how much of the disc in the selected drive a burn project will use, as a fill percentage
 * and a free or over-capacity text for a WPF footer. RefreshDiscInfo reads the selected drive's
 * disc and clears the stored figures. LoadDiscInfo then sorts the media by type, checks it against
 * ProjectType and fills the plain Disc* fields. UpdateBitBudget combines those fields with the
 * ProjectUsed* values into FillPercent, SpaceDisplayText, ShowError and the spanning flags.
 * Loading, a ProjectType change, a new current drive, media events for that drive or saved
 * advanced options re-read the disc; a change in the project's used size only reruns
 * UpdateBitBudget.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Runtime.InteropServices;

using RCEngineLib;

namespace Valletra.RCPlugin.RcBurnSupport
{
   public class BitBudgetFooterControl : Control
   {
      /// <summary>
      /// Points the default style key at this type, so WPF applies a style keyed by
      /// BitBudgetFooterControl, with its template, instead of the base Control style.
      /// </summary>
      static BitBudgetFooterControl()
      {
         FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(BitBudgetFooterControl), new FrameworkPropertyMetadata(typeof(BitBudgetFooterControl)));
      }

      /// <summary>
      /// The engine and its service come from the plugin manager's "RCEngine" service; the disc is
      /// re-read when the control loads, when the selected drive's media changes and when the
      /// advanced options are saved.
      /// </summary>
      public BitBudgetFooterControl()
      {
         Loaded += new RoutedEventHandler(BitBudgetFooterControl_Loaded);
         _EngineService = RCEngineService.Current;
         _EnginePx = RxBurnEngine.GetEngine();
         // These media events can fire before SetDriveList is called, so the handlers check
         // _DriveList for null and ignore events until a list is set.
         _EnginePx.OnNoMedia += new DriveEventHandler(_EnginePx_OnNoMedia);
         _EnginePx.OnNewMedia += new DriveEventHandler(_EnginePx_OnNewMedia);
         _EngineService.OnAdvancedOptionsChanged += new AdvancedOptionsChangedHandler(_EngineService_OnAdvancedOptionsChanged);
      }

      /// <summary>
      /// These native calls are used only by the fallback in IsHighDPI, which reads the screen's
      /// device context when WPF gives no presentation source.
      /// </summary>
      [DllImport("user32.dll")]
      public static extern IntPtr GetDC(IntPtr Hwnd);

      [DllImport("user32.dll")]
      public static extern int ReleaseDC(IntPtr Hwnd, IntPtr hdc);

      [DllImport("gdi32.dll")]
      public static extern int GetDeviceCaps(IntPtr hdc, int Index);
      #region - Command -

      /// <summary>
      /// Static routed command owned by this type; nothing in this file executes or handles it.
      /// </summary>
      public static RoutedCommand BurnCommand = new RoutedCommand("BurnCommand", typeof(BitBudgetFooterControl));

      #endregion - Command -

      #region - Dependency Property -

      /// <summary>
      /// Project kinds drive both the disc checks in LoadDiscInfo and the units in UpdateBitBudget:
      /// BBBC_Audio counts sectors, shown as time, and every other kind counts KB. BBBC_DataLoaded
      /// is the only kind that skips the blank-or-erasable check.
      /// </summary>
      public enum ProjectTypes { BBBC_Data, BBBC_DataLoaded, BBBC_Audio, BBBC_Jukebox };
      public static DependencyProperty ProjectTypeProperty = DependencyProperty.Register("ProjectType",
                                                typeof(ProjectTypes), typeof(BitBudgetFooterControl),
                                                new PropertyMetadata(ProjectTypes.BBBC_Data, OnProjectTypeChanged));
      /// <summary>
      /// A type change re-reads the disc rather than just recomputing, because disc validity and
      /// the erasable-disc free-space rule both depend on the project type.
      /// </summary>
      static void OnProjectTypeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
      {
         ((BitBudgetFooterControl)obj).RefreshDiscInfo();
      }
      public ProjectTypes ProjectType
      {
         get { return (ProjectTypes)GetValue(ProjectTypeProperty); }
         set { SetValue(ProjectTypeProperty, value); }
      }

      public static DependencyProperty CommandTargetProperty = DependencyProperty.Register("CommandTarget",
                                                typeof(UIElement), typeof(BitBudgetFooterControl));
      public UIElement CommandTarget
      {
         get { return (UIElement)GetValue(CommandTargetProperty); }
         set { SetValue(CommandTargetProperty, value); }
      }
      public static DependencyProperty MediaTypeBtnTextProperty = DependencyProperty.Register("MediaTypeBtnText",
                                                typeof(string), typeof(BitBudgetFooterControl),
                                                new PropertyMetadata(string.Empty));
      public string MediaTypeBtnText
      {
         get { return (string)GetValue(MediaTypeBtnTextProperty); }
         set { SetValue(MediaTypeBtnTextProperty, value); }
      }

      #region - Project's used -
      public static DependencyProperty ProjectUsedKBProperty = DependencyProperty.Register("ProjectUsedKB",
                                                typeof(long), typeof(BitBudgetFooterControl),
                                                new PropertyMetadata(0L, OnProjectUsedKBChanged));
      /// <summary>
      /// A change in project size only reruns UpdateBitBudget; the stored disc figures are reused
      /// and not read again from the drive.
      /// </summary>
      static void OnProjectUsedKBChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
      {
         ((BitBudgetFooterControl)obj).UpdateBitBudget();
      }
      public long ProjectUsedKB
      {
         get { return (long)GetValue(ProjectUsedKBProperty); }
         set { SetValue(ProjectUsedKBProperty, value); }
      }

      /// <summary>
      /// Read only for BBBC_Audio, where UpdateBitBudget works in sectors; every other project type
      /// uses ProjectUsedKB.
      /// </summary>
      public static DependencyProperty ProjectUsedSectorsProperty = DependencyProperty.Register("ProjectUsedSectors",
                                                typeof(long), typeof(BitBudgetFooterControl),
                                                new PropertyMetadata(0L, OnProjectUsedSectorsChanged));
      static void OnProjectUsedSectorsChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
      {
         ((BitBudgetFooterControl)obj).UpdateBitBudget();
      }
      public long ProjectUsedSectors
      {
         get { return (long)GetValue(ProjectUsedSectorsProperty); }
         set { SetValue(ProjectUsedSectorsProperty, value); }
      }
      #endregion - Project's used -

      #region - Disc's used -
      /// <summary>
      /// The disc figures are plain fields, not dependency properties, so setting them from outside
      /// does not recompute the display. LoadDiscInfo fills them and UpdateBitBudget reads them. KB
      /// and sector values are kept as separate pairs because audio and data projects read
      /// different units.
      /// </summary>
      private long _DiscUsedKB;

      public long DiscUsedKB
      {
         get { return _DiscUsedKB; }
         set { _DiscUsedKB = value; }
      }
      private long _DiscUsedSectors;

      public long DiscUsedSectors
      {
         get { return _DiscUsedSectors; }
         set { _DiscUsedSectors = value; }
      }

      private long _DiscFreeKB;

      public long DiscFreeKB
      {
         get { return _DiscFreeKB; }
         set { _DiscFreeKB = value; }
      }
      private long _DiscFreeSectors;

      public long DiscFreeSectors
      {
         get { return _DiscFreeSectors; }
         set { _DiscFreeSectors = value; }
      }

      private long _DiscCapacityKB;

      public long DiscCapacityKB
      {
         get { return _DiscCapacityKB; }
         set { _DiscCapacityKB = value; }
      }
      private long _DiscCapacitySectors;

      public long DiscCapacitySectors
      {
         get { return _DiscCapacitySectors; }
         set { _DiscCapacitySectors = value; }
      }
      #endregion - Disc's used -

      public static DependencyProperty DiscTypeInfoProperty = DependencyProperty.Register("DiscTypeInfo",
                                                typeof(string), typeof(BitBudgetFooterControl));
      public string DiscTypeInfo
      {
         get { return (string)GetValue(DiscTypeInfoProperty); }
         set { SetValue(DiscTypeInfoProperty, value); }
      }

      /// <summary>
      /// True only after LoadDiscInfo accepts a valid disc; ClearDiscInfo resets it on every
      /// refresh.
      /// </summary>
      public static readonly DependencyProperty HasDiscProperty = DependencyProperty.Register("HasDisc",
                                                typeof(bool), typeof(BitBudgetFooterControl), new PropertyMetadata(false));
      public bool HasDisc
      {
         get { return (bool)GetValue(HasDiscProperty); }
         set { SetValue(HasDiscProperty, value); }
      }

      public static readonly DependencyProperty SpaceDisplayTextProperty = DependencyProperty.Register("SpaceDisplayText",
                                                typeof(string), typeof(BitBudgetFooterControl), new PropertyMetadata(string.Empty));
      public string SpaceDisplayText
      {
         get { return (string)GetValue(SpaceDisplayTextProperty); }
         set { SetValue(SpaceDisplayTextProperty, value); }
      }

      public static readonly DependencyProperty FillPercentProperty = DependencyProperty.Register("FillPercent",
                                                typeof(double), typeof(BitBudgetFooterControl), new PropertyMetadata(0.0, OnFillPercentChanged));
      public double FillPercent
      {
         get { return (double)GetValue(FillPercentProperty); }
         set { SetValue(FillPercentProperty, value); }
      }
      /// <summary>
      /// Hides the spanning area whenever the fill drops to zero. In the auto-spanning branch of
      /// UpdateBitBudget, ShowSpanningArea is assigned after FillPercent, so that later assignment
      /// decides the final value there.
      /// </summary>
      private static void OnFillPercentChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
      {
         if (((double)e.NewValue == 0.0) && (((BitBudgetFooterControl)obj).ShowSpanningArea))
         {
            ((BitBudgetFooterControl)obj).ShowSpanningArea = false;
         }
      }

      /// <summary>
      /// Set only by the over-capacity branches of UpdateBitBudget and reset at the start of its
      /// valid-disc branch; the invalid-disc and no-disc branches leave it unchanged.
      /// </summary>
      public static DependencyProperty ShowErrorProperty = DependencyProperty.Register("ShowError",
                                                typeof(bool), typeof(BitBudgetFooterControl), new PropertyMetadata(false));
      public bool ShowError
      {
         get { return (bool)GetValue(ShowErrorProperty); }
         set { SetValue(ShowErrorProperty, value); }
      }

      /// <summary>
      /// While this is true, the disc figures stay at the zeros set by ClearDiscInfo and
      /// UpdateBitBudget shows the invalid-disc text.
      /// </summary>
      public static DependencyProperty DiscInvalidForProjectProperty = DependencyProperty.Register("DiscInvalidForProject",
                                                typeof(bool), typeof(BitBudgetFooterControl), new PropertyMetadata(false));
      public bool DiscInvalidForProject
      {
         get { return (bool)GetValue(DiscInvalidForProjectProperty); }
         set { SetValue(DiscInvalidForProjectProperty, value); }
      }

      public static readonly DependencyProperty NumberOfDiscsProperty = DependencyProperty.Register("NumberOfDiscs",
                                                typeof(Int32), typeof(BitBudgetFooterControl), new PropertyMetadata(1, OnNumberOfDiscsChanged));
      public int NumberOfDiscs
      {
         get { return (int)GetValue(NumberOfDiscsProperty); }
         set { SetValue(NumberOfDiscsProperty, value); }
      }
      /// <summary>
      /// Rebuilds the SpanningFullDiscSpace resource, which lists the full discs that come before
      /// the last one, so its target count is NumberOfDiscs minus one. FindResource throws if the
      /// key is missing; the as-cast only guards against a resource of another type. The list is
      /// left alone when its count already matches.
      /// </summary>
      private static void OnNumberOfDiscsChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
      {
         SpanningFullDiscSpace spanningFullDiscSpace = ((BitBudgetFooterControl)obj).FindResource("SpanningFullDiscSpace") as SpanningFullDiscSpace;
         if (spanningFullDiscSpace != null)
         {
            int newCount = (int)e.NewValue - 1;
            if (newCount != spanningFullDiscSpace.Count)
            {
               spanningFullDiscSpace.Clear();
               if (newCount > SpanningFullDiscSpace.MaxNumFullDiscDisplayed)
               {
                  for (int i = 0; i < SpanningFullDiscSpace.MaxNumFullDiscDisplayed; ++i)
                  {
                     // Only the last MaxNumFullDiscDisplayed discs are listed. For NumberOfDiscs
                     // 7, newCount is 6, and i from 0 to 3 gives discs 3, 4, 5 and 6.
                     spanningFullDiscSpace.Add(new SpanningFullDisc(i + (newCount - SpanningFullDiscSpace.MaxNumFullDiscDisplayed) + 1));
                  }
                  ((BitBudgetFooterControl)obj).ShowMoreDiscLabel = true;
               }
               else
               {
                  // Discs are numbered from 1; with a single disc newCount is 0 and the list stays
                  // empty.
                  for (int i = 0; i < newCount; ++i)
                  {
                     spanningFullDiscSpace.Add(new SpanningFullDisc(i + 1));
                  }
                  ((BitBudgetFooterControl)obj).ShowMoreDiscLabel = false;
               }
            }
         }
      }

      /// <summary>
      /// UpdateBitBudget sets this to EnableAutoDiscSpanning when a data project exceeds the disc
      /// and clears it when the project fits. OnFillPercentChanged also clears it when the fill
      /// reaches zero.
      /// </summary>
      public static DependencyProperty ShowSpanningAreaProperty = DependencyProperty.Register("ShowSpanningArea",
                                                typeof(bool), typeof(BitBudgetFooterControl), new PropertyMetadata(false));
      public bool ShowSpanningArea
      {
         get { return (bool)GetValue(ShowSpanningAreaProperty); }
         set { SetValue(ShowSpanningAreaProperty, value); }
      }

      public static DependencyProperty DiscNumberPanelWrappingProperty = DependencyProperty.Register("DiscNumberPanelWrapping",
                                                typeof(bool), typeof(BitBudgetFooterControl), new PropertyMetadata(false));
      public bool DiscNumberPanelWrapping
      {
         get { return (bool)GetValue(DiscNumberPanelWrappingProperty); }
         set { SetValue(DiscNumberPanelWrappingProperty, value); }
      }

      /// <summary>
      /// When true, a data project larger than the disc is shown as spread over several discs
      /// instead of as an error; the audio path never reads it.
      /// </summary>
      public static DependencyProperty EnableAutoDiscSpanningProperty = DependencyProperty.Register("EnableAutoDiscSpanning",
                                                typeof(bool), typeof(BitBudgetFooterControl), new PropertyMetadata(false));
      public bool EnableAutoDiscSpanning
      {
         get { return (bool)GetValue(EnableAutoDiscSpanningProperty); }
         set { SetValue(EnableAutoDiscSpanningProperty, value); }
      }

      // spanning full discs amount is more than its display amount
      public static DependencyProperty ShowMoreDiscLabelProperty = DependencyProperty.Register("ShowMoreDiscLabel",
                                                typeof(bool), typeof(BitBudgetFooterControl), new PropertyMetadata(false));
      public bool ShowMoreDiscLabel
      {
         get { return (bool)GetValue(ShowMoreDiscLabelProperty); }
         set { SetValue(ShowMoreDiscLabelProperty, value); }
      }
      #endregion - Dependency Property -

      #region - Variables -
      private EnginePx _EnginePx;
      /// <summary>
      /// Null until SetDriveList supplies a list; every use checks for null first.
      /// </summary>
      private DriveList _DriveList;
      private RCEngineService _EngineService;
      #endregion - Variables -

      #region - Event Handler -
      void _EngineService_OnAdvancedOptionsChanged()
      {
         RefreshDiscInfo();
      }

      private void BitBudgetFooterControl_Loaded(object sender, RoutedEventArgs e)
      {
         RefreshDiscInfo();
      }

      /// <summary>
      /// Ignores media events for drives other than the selected one, matching by index. Both media
      /// events lead to the same full refresh, because RefreshDiscInfo reads whatever disc the
      /// drive now reports.
      /// </summary>
      private void _EnginePx_OnNoMedia(DrivePx drive)
      {
         if (_DriveList != null && drive != null)
         {
            DrivePx currentDrive = _DriveList.GetSelectedDrive();
            if (currentDrive != null)
            {
               if (currentDrive.index == drive.index)
               {
                  RefreshDiscInfo();
               }
            }
         }
      }

      private void _EnginePx_OnNewMedia(DrivePx drive)
      {
         if (_DriveList != null && drive != null)
         {
            DrivePx currentDrive = _DriveList.GetSelectedDrive();
            if (currentDrive != null)
            {
               if (currentDrive.index == drive.index)
               {
                  RefreshDiscInfo();
               }
            }
         }
      }
      #endregion - Event Handler -

      #region - Disc & Space Functions -
      /// <summary>
      /// Clears first so figures from a previous disc never carry over. With no list, no selected
      /// drive or no disc, LoadDiscInfo receives null and only recomputes with HasDisc false, which
      /// empties the text.
      /// </summary>
      private void RefreshDiscInfo()
      {
         ClearDiscInfo();
         DiscPx disc = null;
         if (_DriveList != null)
         {
            DrivePx currentDrive = _DriveList.GetSelectedDrive();
            if (currentDrive != null)
            {
               disc = currentDrive.get_Disc(default(DiscInfoType));
            }
         }
         LoadDiscInfo(disc);
      }

      /// <summary>
      /// Resets every figure and flag that LoadDiscInfo may set; it leaves the project values and
      /// FillPercent to UpdateBitBudget.
      /// </summary>
      private void ClearDiscInfo()
      {
         HasDisc = false;
         DiscInvalidForProject = false;
         DiscFreeKB = 0;
         DiscFreeSectors = 0;
         DiscUsedKB = 0;
         DiscUsedSectors = 0;
         DiscCapacityKB = 0;
         DiscCapacitySectors = 0;
         MediaTypeBtnText = string.Empty;
      }

      /// <summary>
      /// A missing or invalid disc keeps the cleared state. UpdateBitBudget runs in every case, so
      /// the display always follows the new state.
      /// </summary>
      private void LoadDiscInfo(DiscPx disc)
      {
         if ((disc != null) && disc.Valid)
         {
            HasDisc = true;

            long defaultDiscSize = 0;
            // BD is checked first, so a disc with several flags set takes the first matching label
            // and default size; a dual-layer disc, which also reports DVD, takes the DVD9 one. If
            // no flag matches, the default size stays 0.
            if (disc.BD)
            {
               MediaTypeBtnText = PelvaNia.Properties.Resources.RcsDTS_BD;
               defaultDiscSize = _EnginePx.GetDefaultMediaSize(DefaultMediaSizeType.DefMediaBD_25G);
            }
            else if (disc.HD)
            {
               MediaTypeBtnText = PelvaNia.Properties.Resources.RcsDTS_HD;
               defaultDiscSize = _EnginePx.GetDefaultMediaSize(DefaultMediaSizeType.DefMediaHDDVD_15G);
            }
            else if (disc.DVD && !disc.DVD9)
            {
               MediaTypeBtnText = PelvaNia.Properties.Resources.RcsDTS_DVD;
               defaultDiscSize = _EnginePx.GetDefaultMediaSize(DefaultMediaSizeType.DefMediaDVDR_47);
            }
            else if (disc.CD)
            {
               MediaTypeBtnText = PelvaNia.Properties.Resources.RcsDTS_CD;
               defaultDiscSize = _EnginePx.GetDefaultMediaSize(DefaultMediaSizeType.DefMediaCD74);
            }
            else if (disc.DVD9)
            {
               MediaTypeBtnText = PelvaNia.Properties.Resources.RcsDTS_DVDRDL;
               defaultDiscSize = _EnginePx.GetDefaultMediaSize(DefaultMediaSizeType.DefMediaDVDDL_85);
            }

            #region - Check if Disc is valid for current project -
            // Every project type except BBBC_DataLoaded needs a disc that is blank or erasable;
            // any other disc is marked invalid and its label is cleared.
            if (ProjectType == ProjectTypes.BBBC_Data || ProjectType == ProjectTypes.BBBC_Jukebox || ProjectType == ProjectTypes.BBBC_Audio)
            {
               if (((disc.Blank == false) && (disc.Erasable == false)))
               {
                  DiscInvalidForProject = true;
                  MediaTypeBtnText = string.Empty;
               }
            }
            // Audio projects also need CD-R or CD-RW physical media, checked only when the disc
            // passed the first test.
            if (DiscInvalidForProject == false && ProjectType == ProjectTypes.BBBC_Audio)
            {
               if (disc.PhysicalType != MediaPhysicalType.MephCDR && disc.PhysicalType != MediaPhysicalType.MephCDRW)
               {
                  DiscInvalidForProject = true;
                  MediaTypeBtnText = string.Empty;
               }
            }
            #endregion - Check if Disc is valid for current project -

            // The figures are filled only for a valid disc, so an invalid one keeps zero capacity,
            // zero used and zero free space.
            if (DiscInvalidForProject == false)
            {
               // A disc that reports no free KB falls back to the default size for its type, with
               // sectors taken as KB / 2; for example, 4,000,000 KB gives 2,000,000 sectors.
               // Otherwise capacity is the reported free plus used space, computed separately in
               // each unit.
               if (disc.FreeKB == 0)
               {
                  DiscCapacityKB = defaultDiscSize;
                  DiscCapacitySectors = DiscCapacityKB / 2;
               }
               else
               {
                  DiscCapacityKB = disc.FreeKB + disc.UsedKB;
                  DiscCapacitySectors = disc.Free + disc.Used;
               }
               // For these project types, a non-blank erasable disc counts as wholly free, with
               // capacity as free space and nothing used. BBBC_DataLoaded and blank discs keep the
               // figures the disc reports.
               if ((ProjectType == ProjectTypes.BBBC_Audio || ProjectType == ProjectTypes.BBBC_Data || ProjectType == ProjectTypes.BBBC_Jukebox)
                     && (disc.Blank == false) && (disc.Erasable))
               {
                  DiscFreeKB = DiscCapacityKB;
                  DiscFreeSectors = DiscCapacitySectors;
                  DiscUsedKB = 0;
                  DiscUsedSectors = 0;
               }
               else
               {
                  DiscFreeKB = disc.FreeKB;
                  DiscFreeSectors = disc.Free;
                  DiscUsedKB = disc.UsedKB;
                  DiscUsedSectors = disc.Used;
               }
            }
         }
         UpdateBitBudget();
      }
      #endregion - Disc & Space Functions -

      #region - Public Functions -
      /// <summary>
      /// M11 of the device transform is the horizontal scale from WPF units to pixels, so any
      /// scaling above the 96 DPI baseline counts as high DPI.
      /// </summary>
      private bool IsHighDPI()
      {
         try
         {
            System.Windows.Media.Matrix m = PresentationSource.FromVisual(Application.Current.MainWindow).CompositionTarget.TransformToDevice;
            return (m.M11 > 1);
         }
         catch (System.Exception ex)
         {
            // Any failure on the WPF path, such as no main window or no presentation source, is
            // traced and handled by reading the screen's device context instead.
            UTrace.TraceOut.Error(ex);

            //a vm may not have graphics adapter, so we have to get the resolution information directly from the system level next 
            int screenResolutionX = 0;
            int screenResolutionY = 0;
            try
            {
               IntPtr context = GetDC(IntPtr.Zero);
               screenResolutionX = GetDeviceCaps(context, 88);
               screenResolutionY = GetDeviceCaps(context, 90);
               ReleaseDC(IntPtr.Zero, context);
            }
            catch (System.Exception ex1)
            {
               UTrace.TraceOut.Error(ex1);
            }
            // Either axis above 96 counts as high DPI; if the device query failed, both values
            // stay 0 and the result is false.
            return (screenResolutionX > 96) || (screenResolutionY > 96);
         }
      }

      private bool IsSpecialLanguage()
      {
         // Matches only the exact es-ES culture name on a high-DPI display; other Spanish cultures
         // return false.
         if (IsHighDPI() && (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "es-ES"))
         {
            return true;
         }
         return false;
      }
      /// <summary>
      /// Moves the CurrentChanged subscription from the old list's view to the new one, so only the
      /// current list's selection triggers refreshes, then re-reads the disc at once. A null list
      /// or view is allowed and leaves the control with no disc.
      /// </summary>
      public void SetDriveList(DriveList driveList)
      {
         if (_DriveList != null && _DriveList.View != null)
         {
            _DriveList.View.CurrentChanged -= new EventHandler(_DriveList_CurrentChanged);
         }
         _DriveList = driveList;
         if (_DriveList != null && _DriveList.View != null)
         {
            _DriveList.View.CurrentChanged += new EventHandler(_DriveList_CurrentChanged);
         }
         RefreshDiscInfo();
      }

      private void _DriveList_CurrentChanged(object sender, EventArgs e)
      {
         RefreshDiscInfo();
      }
      #endregion - Public Functions -

      #region - Update BitBudget -
      private void UpdateBitBudget()
      {
         // Returns before touching any property in the designer, DiscNumberPanelWrapping included.
         if (DesignerProperties.GetIsInDesignMode(this))
         {
            return;
         }

         if (DiscInvalidForProject == true)
         {
            FillPercent = 0;
            SpaceDisplayText = Valletra.RCPlugin.RcBurnSupport.Properties.Resources.BurnSupport_InvalidDisc;
         }
         else if (HasDisc == false)
         {
            FillPercent = 0;
            SpaceDisplayText = string.Empty;
         }
         else
         {
            ShowError = false;
            // fmtStr shows the capacity alone; fmtOverCap and fmtFreeCap are given the amount
            // first and the capacity second.
            string fmtStr = "{0}";
            string fmtOverCap = Valletra.RCPlugin.RcBurnSupport.Properties.Resources.BurnSupport_FmtCapOver;
            string fmtFreeCap = Valletra.RCPlugin.RcBurnSupport.Properties.Resources.BurnSupport_FmtCapFree;
            if (ProjectType == ProjectTypes.BBBC_Audio)
            {
               // With an empty project or no free sectors the bar stays at zero even if the disc
               // already holds data. A full disc shows only its capacity; otherwise free space and
               // capacity are shown.
               if ((ProjectUsedSectors <= 0) || (DiscFreeSectors <= 0))
               {
                  FillPercent = 0;
                  if (DiscFreeSectors <= 0)
                  {
                     string discCapacity = DiscTaskHelper.FormatTime(DiscCapacitySectors);
                     SpaceDisplayText = string.Format(fmtStr, discCapacity);
                  }
                  else
                  {
                     string discCapacity = DiscTaskHelper.FormatTime(DiscCapacitySectors);
                     string discFree = DiscTaskHelper.FormatTime(DiscFreeSectors);
                     SpaceDisplayText = string.Format(fmtFreeCap, discFree, discCapacity);
                  }
               }
               else
               {
                  // Overflow counts sectors already used on the disc; for example, 300,000 project
                  // sectors plus 50,000 used goes over a 330,000-sector disc.
                  if ((ProjectUsedSectors + DiscUsedSectors) > DiscCapacitySectors)
                  {
                     FillPercent = 100;
                     ShowError = true;
                     string discCapacity = DiscTaskHelper.FormatTime(DiscCapacitySectors);
                     // display the overcapacity only
                     string discOverCap = DiscTaskHelper.FormatTime(ProjectUsedSectors - DiscFreeSectors);
                     // In that example, free is 280,000, so 300,000 − 280,000 = 20,000 sectors are
                     // shown as the excess, formatted as time.
                     SpaceDisplayText = string.Format(fmtOverCap, discOverCap, discCapacity);
                  }
                  else
                  {
                     // 150,000 project sectors plus 50,000 used on a 330,000-sector disc gives a
                     // fill of about 60.6, and the free text shows 280,000 − 150,000 = 130,000
                     // sectors.
                     FillPercent = ((float)(ProjectUsedSectors + DiscUsedSectors) / DiscCapacitySectors) * 100;
                     string discCapacity = DiscTaskHelper.FormatTime(DiscCapacitySectors);
                     string discFree = DiscTaskHelper.FormatTime(DiscFreeSectors - ProjectUsedSectors);
                     SpaceDisplayText = string.Format(fmtFreeCap, discFree, discCapacity);
                  }
               }
            }
            else
            {
               if ((ProjectUsedKB <= 0) || (DiscFreeKB <= 0))
               {
                  // An empty project shows the disc's own used share, so 1,000,000 of 4,000,000 KB
                  // gives 25. A negative project size, or a project on a disc with no free KB,
                  // shows 0.
                  if (ProjectUsedKB == 0)
                  {
                     FillPercent = ((float)DiscUsedKB / DiscCapacityKB) * 100;
                  }
                  else
                  {
                     FillPercent = 0;
                  }
                  if (DiscFreeKB <= 0)
                  {
                     string discCapacity = DiscTaskHelper.FormatKB(DiscCapacityKB);
                     SpaceDisplayText = string.Format(fmtStr, discCapacity);
                  }
                  else
                  {
                     string discCapacity = DiscTaskHelper.FormatKB(DiscCapacityKB);
                     string discFree = DiscTaskHelper.FormatKB(DiscFreeKB);
                     SpaceDisplayText = string.Format(fmtFreeCap, discFree, discCapacity);
                  }
               }
               else
               {
                  if ((ProjectUsedKB + DiscUsedKB) > DiscCapacityKB)
                  {
                     if (EnableAutoDiscSpanning)
                     {
                        // The bar shows only the part that lands on the last disc, and disc-used
                        // KB is not counted. A 10,000,000 KB project on 4,000,000 KB discs leaves
                        // a remainder of 2,000,000, giving a fill of 50 and 2,000,000 KB free. An
                        // exact multiple gives a remainder of 0.
                        long remainS = ProjectUsedKB % DiscCapacityKB;
                        FillPercent = ((float)remainS / DiscCapacityKB) * 100;
                        string discCapacity = DiscTaskHelper.FormatKB(DiscCapacityKB);
                        string discFree = DiscTaskHelper.FormatKB(DiscCapacityKB - remainS);
                        SpaceDisplayText = string.Format(fmtFreeCap, discFree, discCapacity);
                     }
                     else
                     {
                        FillPercent = 100;
                        ShowError = true;
                        string discCapacity = DiscTaskHelper.FormatKB(DiscCapacityKB);
                        // display the overcapacity only
                        string discOverCap = DiscTaskHelper.FormatKB((ProjectUsedKB + DiscUsedKB) - DiscCapacityKB);
                        SpaceDisplayText = string.Format(fmtOverCap, discOverCap, discCapacity);
                     }
                     // Assigned after FillPercent, so when a zero fill makes OnFillPercentChanged
                     // hide the area, this value still wins. Without auto spanning the area is
                     // hidden.
                     ShowSpanningArea = EnableAutoDiscSpanning;
                  }
                  else
                  {
                     // Fill and free space both include data already on the disc: 2,000,000
                     // project KB plus 1,000,000 used on 4,000,000 gives 75 and 1,000,000 KB free.
                     FillPercent = ((float)(ProjectUsedKB + DiscUsedKB) / DiscCapacityKB) * 100;
                     string discCapacity = DiscTaskHelper.FormatKB(DiscCapacityKB);
                     string discFree = DiscTaskHelper.FormatKB(DiscCapacityKB - ProjectUsedKB - DiscUsedKB);
                     SpaceDisplayText = string.Format(fmtFreeCap, discFree, discCapacity);
                     if (ShowSpanningArea)
                     {
                        ShowSpanningArea = false;
                     }
                  }
               }
            }
         }
         // Computed on every pass outside the designer, including the invalid-disc and no-disc
         // passes: the disc-number panel wraps on a high-DPI display when the spanning area shows,
         // or in the high-DPI es-ES case.
         DiscNumberPanelWrapping = ((IsHighDPI() && ShowSpanningArea) || IsSpecialLanguage());
      }
      #endregion - Update BitBudget -
   }
}
