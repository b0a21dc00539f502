/*
 * Adds an in-place Swap to List<T> that exchanges two elements through a temporary; equal indices
 * leave the list unchanged.
 */
using System.Collections.Generic;

namespace InformationManagerLogic.ExtensionMethods
{
    public static class ListExtension
    {
        public static void Swap<T>(this List<T> list, int index1, int index2)
        {
            T temp = list[index1];
            list[index1] = list[index2];
            list[index2] = temp;
        }
    }
}
