using BepInEx;
using BepInEx.Configuration;
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Any useful functions that I could need set in one place.
/// </summary>
public static class Utils
{
    /// <summary>
    /// Converts a percentage-based float value to a multiplier (e.g., 50% -> 0.5).
    /// </summary>
    public static float PercentToMult(float percentVal)
    {
        // Dividing by 100f keeps the fraction: 50 -> 0.5, 150 -> 1.5, -20 -> -0.2.
        return percentVal / 100f;
    }

    /// <summary>
    /// Converts a percentage-based int value to a multiplier (e.g., 50% -> 0.5).
    /// </summary>
    public static float PercentToMult(int percentVal)
    {
        // The f suffix forces float division; with a plain 100, an int input of 50 would give 0.
        return percentVal / 100f;
    }

    /// <summary>
    /// Converts a float multiplier back to a percentage (e.g., 0.5 -> 50%).
    /// </summary>
    public static float MultToPercent(float multVal)
    {
        // Example: 0.25 -> 25, 1.5 -> 150.
        return multVal * 100f;
    }

    /// <summary>
    /// Converts an int multiplier back to a percentage (e.g., 1 -> 100%).
    /// </summary>
    public static float MultToPercent(int multVal)
    {
        // The int is converted to float before multiplying, so the result cannot overflow int: 2
        // -> 200.
        return multVal * 100f;
    }

    /// <summary>
    /// Converts a float representing minutes to seconds.
    /// </summary>
    /// <param name="minutes">The number of minutes.</param>
    /// <returns>The equivalent number of seconds.</returns>
    public static float MinutesToSeconds(float minutes)
    {
        // Example: 1.5 minutes -> 90 seconds.
        return minutes * 60f;
    }

    /// <summary>
    /// Converts an int representing minutes to seconds.
    /// </summary>
    /// <param name="minutes">The number of minutes.</param>
    /// <returns>The equivalent number of seconds.</returns>
    public static float MinutesToSeconds(int minutes)
    {
        // The int is multiplied as a float, so large values cannot overflow: 3 -> 180.
        return minutes * 60f;
    }

    /// <summary>
    /// Takes any string and turns it in to a list.
    /// </summary>
    public static List<string> CreateListFromString(string stringValue)
    {
        List<string> listToReturn = new List<string>();
        // Split keeps spaces and empty entries, so "a, b,," gives "a", " b", "", "". A string with
        // no comma gives a one-item list, and a null string throws.
        listToReturn.AddRange(stringValue.Split(',')); //add anything we find that is seperated by a comma
        return listToReturn; //return the finished list, this will either be full or just have the inputed string.
    }

    // -------------------- //
    // GENERAL UTILITIES
    // -------------------- //

    /// <summary>
    /// Recursively searches for a Transform by name within a specified Transform hierarchy.
    /// </summary>
    /// <param name="startingTransform">The starting Transform to search from.</param>
    /// <param name="targetName">The name of the Transform to find.</param>
    /// <returns>The found Transform, or null if not found.</returns>
    public static Transform FindTransformRecursive(Transform startingTransform, string targetName)
    {
        Transform foundTransform = null; //foundTransform is set to null by default
        // A null starting transform returns null without searching.
        if (startingTransform != null) //we have a transform to look through
        {
            // Transform.Find checks only direct children (or a '/' path), so a direct child wins
            // over a deeper match. The starting transform's own name is never compared.
            foundTransform = startingTransform.Find(targetName); //first look through the parent for the transform.
            if (foundTransform == null && startingTransform.childCount > 0) //we did not find the transform in the parent and our parent has children we need to look through.
            {
                //Search through child Transforms recursively, this function in theory is finding any transform that is in a transform.
                for (int i = 0; i < startingTransform.childCount; i++)
                {
                    Transform child = startingTransform.GetChild(i);
                    if (child != null) //we are able to look at the child
                    {
                        // Children are searched depth-first in index order, and the first match
                        // ends the loop. With duplicate names, the earliest branch wins.
                        foundTransform = FindTransformRecursive(child, targetName); //search through the child recursively and look for the transform until we have found the transfrom or checked all of the children.
                        if (foundTransform != null) //stop looking at this point , we found the transform.
                        {
                            break;
                        }
                    }
                }
            }
        }
        return foundTransform; //final transform we need
    }

    /// <summary>
    /// This function takes the input array, and copies it's data into a new array. This new data has a one larger size, then it adds the elementToAdd to the end of the array and replaces
    /// the original inArray with the new one. Source: https://forum.unity.com/threads/adding-a-new-array-element.881939/ (modified to work with our function)
    /// </summary>
    /// <param name="array">The array element we will be adding onto.</param>
    /// <param name="elementToAdd"> The element we are adding to the array.</param>
    public static void AddElementToArray<T>(ref T[] array, T elementToAdd)
    {
        T[] dataToBeCopied;

        // Only a non-null array is grown; a null array is returned as it came in.
        if (array != null) //we have data we need to copy first
        {
            dataToBeCopied = new T[array.Length]; //get the length of array but in dataToBeCopied

            array.CopyTo(dataToBeCopied, 0); //Copy array, and paste it starting at dataToBeCopied[0]

            // Through ref, this replaces the caller's variable. Other references to the old array
            // keep seeing the old length and contents.
            array = new T[array.Length + 1]; //update the array to be one larger now, so we can add

            dataToBeCopied.CopyTo(array, 0); //copy dataToBeCopied back into the array

            // The new length is the old length + 1, so with 3 items the element is stored at index
            // 3.
            array[array.Length - 1] = elementToAdd; //Add at the end of the array, the element we wanted to add
        }
    }

    /// <summary>
    /// Copies all properties and fields from the source object to the target object.
    /// </summary>
    /// <typeparam name="T">The type of the objects (should be a class).</typeparam>
    /// <param name="source">The source object to copy from.</param>
    /// <param name="target">The target object to copy to.</param>
    public static void CopyFieldsAndProperties<T>(T source, T target)
    {
        // Private members are only returned for the type that declares them, which is why the loop
        // below walks up through BaseType. Walking stops before System.Object and
        // UnityEngine.Object, so members declared on those types are never copied.
        BindingFlags bindingFlags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance; //flags used to find the properties/fields so we can set the value of them

        //look through all types, starting at source type, and then looking through the inheritence structure
        for (Type sourceType = source.GetType(); sourceType != typeof(object) &&
              sourceType != typeof(UnityEngine.Object) && sourceType != null; sourceType = sourceType.BaseType)
        {
            //Copy properties
            PropertyInfo[] sourceProperties = sourceType.GetProperties(bindingFlags);
            foreach (PropertyInfo sourceProperty in sourceProperties) //look through all properties found from the flags
            {
                PropertyInfo targetProperty = sourceType.GetProperty(sourceProperty.Name, bindingFlags); //get a property match from the target
                // A get-only, computed or set-only property, or an indexer, is skipped: its value
                // lives in fields, which are copied below.
                if (targetProperty != null && targetProperty.CanRead && targetProperty.CanWrite && targetProperty.GetIndexParameters().Length == 0)  //we have an eligable target property
                {
                    targetProperty.SetValue(target, sourceProperty.GetValue(source, null), null); //set the target property to the source property, so we are cloning the data.
                }
            }

            //Copy fields
            FieldInfo[] sourceFields = sourceType.GetFields(bindingFlags);
            foreach (FieldInfo sourceField in sourceFields) //look through all fields found from the flags
            {
                FieldInfo targetField = sourceType.GetField(sourceField.Name, bindingFlags); //get a field match from the target
                if (targetField != null) //we have an eligable target field
                {
                    // This is a shallow copy: reference-type members end up shared between source
                    // and target. Auto-property backing fields are private instance fields, so
                    // those values are written once through the property and again here.
                    targetField.SetValue(target, sourceField.GetValue(source)); //set the target field to the source field, so we are cloning the data.
                }
            }
        }
    }

    /// <summary>
    /// Creates a clone instance of the source instance. Ensure the source object is NOT derived from ScriptableObject, otherwise the game will probably crash.
    /// </summary>
    /// <typeparam name="T">The type of the incoming object.</typeparam>
    /// <param name="source">The source object we are cloning.</param>
    /// <returns>The new clone instance.</returns>
    public static T CloneObject<T>(in T source) where T : class
    {
        T clone;
        // The runtime type is used, so a derived instance clones as its derived type rather than
        // as T. Activator needs a parameterless constructor, and a null source throws here.
        clone = Activator.CreateInstance(source.GetType()) as T; //create a new instance with the type of the output variable
        CopyFieldsAndProperties(source, clone); //copy the fields and properties of the source to the clone
        return clone; //final clone
    }

    /// <summary>
    /// Creates a clone instance of the source ScriptableObject.
    /// </summary>
    /// <typeparam name="T">The type of the incoming object.</typeparam>
    /// <param name="source">The source object we are cloning.</param>
    /// <returns>The new clone instance.</returns>
    public static T CloneScriptableObject<T>(in T source) where T : class
    {
        T clone;
        // Because copying stops at UnityEngine.Object, members declared there, such as name, keep
        // the new instance's values.
        clone = ScriptableObject.CreateInstance(source.GetType()) as T; //create a new instance with the type of the output variable using createinstance since this object will be derived from ScriptableObject
        CopyFieldsAndProperties(source, clone); //copy the fields and properties of the source to the clone
        return clone; //final clone
    }
}
