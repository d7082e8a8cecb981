/*
 * Orders QuickFindItem rows for a list sorted by a column header. The constructor matches the
 * header text against localized resource strings to pick a sort key. Compare then orders two items
 * by that key and negates the result for descending order. Any pair where either object is not a
 * QuickFindItem compares as equal.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace RcAudio
{
    public class CustomComparer : IComparer
    {
        private enum sortType
        {
            Name,
            Time,
            Artist,
            Type,
            Filename
        }

        private sortType _SortBy;
        private ListSortDirection _SortDirection;

        /// <summary>
        /// Each check runs on its own, so if two resource strings had the same text the later match
        /// wins. A header that matches none leaves the default key, Name, which is the first enum
        /// member.
        /// </summary>
        public CustomComparer(string sortBy, ListSortDirection sortDirection)
        {
            if (string.Compare(sortBy, Properties.Resources.QuickFind_NameHeader) == 0)
            {
                this._SortBy = sortType.Name;
            }
            
            if (string.Compare(sortBy, PelvaNia.Properties.Resources.RcsLength) == 0)
            {
                this._SortBy = sortType.Time;
            }

            if (string.Compare(sortBy, PelvaNia.Properties.Resources.RcsArtist) == 0)
            {
                this._SortBy = sortType.Artist;
            }

            if (string.Compare(sortBy, Properties.Resources.QuickFind_TypeHeader) == 0)
            {
                this._SortBy = sortType.Type;
            }

            if (string.Compare(sortBy, Properties.Resources.QuickFind_PathHeader) == 0)
            {
                this._SortBy = sortType.Filename;
            }

            this._SortDirection = sortDirection;
        }
        
        public int Compare(object x, object y)
        {
            if (x is QuickFindItem && y is QuickFindItem)
            {

                QuickFindItem X = (QuickFindItem)x;
                QuickFindItem Y = (QuickFindItem)y;

                int i = 0;

                switch (_SortBy)
                {
                    case sortType.Name:
                        // String.Compare is case-sensitive and culture-aware, and a null sorts
                        // before any string.
                        i = String.Compare(X.Name, Y.Name);
                        break;

                    case sortType.Time:
                        // Time compares numeric seconds, so 90 sorts after 9, where a text compare
                        // of formatted lengths could put it before.
                        i = X.DurationSeconds.CompareTo(Y.DurationSeconds);
                        break;

                    case sortType.Artist:
                        i = String.Compare(X.Artist, Y.Artist);
                        break;

                    case sortType.Type:
                        i = String.Compare(X.Type, Y.Type);
                        break;

                    case sortType.Filename:
                        i = String.Compare(X.Filename, Y.Filename);
                        break;
                }

                if (_SortDirection == ListSortDirection.Descending)
                {
                    // Negating flips the order: a -1 from the ascending compare becomes 1, which
                    // puts that item after the other.
                    return -1 * i;
                }
                else
                {
                    return i;
                }
            }

            return 0;
        }

       
    }
}
