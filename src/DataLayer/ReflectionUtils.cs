/*
 * Static reflection helpers: one gathers every field declared along a type's inheritance chain,
 * one loops over a generic type's public fields and branches on whether each field holds a list,
 * and one lists the public property names of an object's runtime type.
 */
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Reflection;
using System;

namespace BeterSysUtil.DataLayer
{
    public static class ReflectionUtils
    {
        public static IEnumerable<FieldInfo> GetAllFields(Type t)
        {
            if (t == null)
                return Enumerable.Empty<FieldInfo>();


            // DeclaredOnly limits each level to its own fields, so the recursion on BaseType adds
            // the inherited ones without duplicates; the null check above ends it once BaseType is
            // null.
            BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic |
            BindingFlags.Static | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            return t.GetFields(flags).Concat(GetAllFields(t.BaseType));
        }

        public static void DoSomethingWithFields<T>(T obj)
        {
            var fields = typeof(T).GetFields();
            foreach (var field in fields)
            {
                var value = field.GetValue(obj);

                if (typeof(IList).IsAssignableFrom(field.FieldType))
                {
                    // A null list is replaced by an empty array, so the loop runs zero times
                    // instead of throwing.
                    foreach (var item in (value as IList) ?? new object[0])
                    {
                        // decision based on item's type
                        var itemType = item?.GetType();
                    }
                }
                else
                {
                    // decision based on field's type
                    var fieldName = field.Name;
                }
            }
        }

        public static string[] PropertiesFromType(object atype)
        {

            if ((atype == null))
                return new string[] { };

            // This uses the runtime type, unlike typeof(T) above, so the properties of a derived
            // class are included; GetProperties() without flags returns public properties only.
            var oType = atype.GetType();

           var oProps = oType.GetProperties();

           List<string> PropertyNames = new List<string> ();
            foreach (var prop in oProps)
            {
                PropertyNames.Add(prop.Name);
            }

           return PropertyNames.ToArray();
        }

    }
}
