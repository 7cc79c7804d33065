using System.Collections.Generic;

namespace LB_Utility.Extensions
{
    public static class ListExtensions
    {
        /// <summary>
        /// The last element of the list.
        /// </summary>
        public static T GetLast<T>(this List<T> _li)
        {
            return _li[_li.Count - 1];
        }

        /// <summary>
        /// Removes the last element of the list and returns it.
        /// </summary>
        public static T RemoveLast<T>(this List<T> _li)
        {
            T last = _li[_li.Count - 1];
            _li.RemoveAt(_li.Count - 1);
            return last;
        }
    }
}
