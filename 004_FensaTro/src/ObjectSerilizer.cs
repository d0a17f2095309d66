/*
 * Builds an object of type T from a list of lists by putting inner list number i into T's property
 * number i as a typed List. T needs a public parameterless constructor, and the outer list needs
 * an entry for every property.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace FensaTro
{
    public static class ObjectSerilizer
    {
        public static T ConvertToType<T>(this List<List<object>> lstObj)
        {
            T TargetObj = Activator.CreateInstance<T>();

            int iCounter = 0;
            foreach (PropertyInfo propertyItem in TargetObj.GetType().GetProperties())
            {
                if (lstObj[iCounter].Count > 0)
                {
                    // The element type is taken from the first item's runtime type, so the other
                    // items must fit it and the property must accept that List. For example, two
                    // TicketDetails items give a List<TicketDetails>, while an empty inner list
                    // leaves its property unset.
                    Type dynamicType = lstObj[iCounter][0].GetType();

                    System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(dynamicType));
                    foreach (object o in lstObj[iCounter])
                    {
                        list.Add(o);
                    }
                    propertyItem.SetValue((object)TargetObj, (object)list, null);

                }
                iCounter++;
            }

           
            return TargetObj;
        }
    }
}
