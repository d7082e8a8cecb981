using System.Collections.ObjectModel;

namespace Valletra.RCPlugin.RcBurnSupport
{
   public class SpanningFullDisc
   {
      /// <summary>
      /// The order is the 1-based number of the disc in the burn sequence, as set by
      /// OnNumberOfDiscsChanged.
      /// </summary>
      public SpanningFullDisc(int discOrder)
      {
         _DiscOrderToBurn = discOrder;
      }

      private int _DiscOrderToBurn;
      public int DiscOrderToBurn
      {
         get { return _DiscOrderToBurn; }
         set { _DiscOrderToBurn = value; }
      }
   }

   public class SpanningFullDiscSpace : ObservableCollection<SpanningFullDisc>
   {
      // maximum number of the full discs that can be displayed. extra discs will shrink into this width
      public const int MaxNumFullDiscDisplayed = 4;
   }
}
