/*
 * Converts a .NET collection into a Java ArrayList for Android APIs; an empty, null or failing
 * input yields a new empty list instead of an exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Java.Util;
using Xamarin.Forms;
using ArrayList = Java.Util.ArrayList;
using ICollection = System.Collections.ICollection;

namespace GALTETRO.Droid
{
    public static class CollectionExtensions
    {
        public static ArrayList ToArrayList(this ICollection input)
        {
            try
            {
                return input.Count == 0 ? new ArrayList() : new ArrayList(input);
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                });
                return new ArrayList();
            }
        }
    }
}
