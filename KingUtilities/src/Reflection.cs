using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Useful reflection functions.
/// </summary>
public static class Reflection
{
    /// <summary>
    /// This function will set a field to a given value, the target must pass in a field, along with the instance of the object this field lives in.
    /// An object instance is the variable this script is written in. This will allow the target script to pass itself in and set it's own private
    /// field based off of the passed in fieldName string. Safe thanks to some error checks.
    /// </summary>
    /// <typeparam name="TValue">The type of the incoming value, this value is the value we are going to inject in the variable in the target's script.</typeparam>
    /// <param name="instance">The instance of the target's script. This is the instance of the script that is calling this function.</param>
    /// <param name="fieldName">The field name in the target's script.</param>
    /// <param name="value">The injected value in the target's script.</param>
    /// <param name="bindingFlags">Flags used for filters and search functions.</param>
    public static void SetFieldValue<TValue>(this object instance, string fieldName, TValue value, BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.NonPublic)
    {
        // With these default flags, a private field declared on a base class is not found. A null
        // instance throws before the lookup.
        FieldInfo fieldInfo = instance.GetType().GetField(fieldName, bindingFlags);
        if(fieldInfo != null) //we found a field
        {
            // SetValue throws if the value cannot be assigned to the field's type.
            fieldInfo.SetValue(instance, value);
        }
        else //we found a null field, god forbid
        {
            UnityEngine.Debug.LogError($"Reflection::SetFieldValue() {fieldName} field not found.");
        }
    }

    /// <summary>
    /// This function will get the value from a field that a user inputs. This will allow us to target any object type, any field and have the desired return we would need.
    /// If we are looking for a field that is not found, an error will be thrown, but the game will not crash thanks to error checks.
    /// </summary>
    /// <typeparam name="TValue">The type of the incoming value we are going to get from the instance and field name.</typeparam>
    /// <param name="instance">The instance of the target's script.</param>
    /// <param name="fieldName">The field name in the target's script.</param>
    /// <param name="bindingFlags">Flags used for filters and search functions.</param>
    /// <returns>The value we are looking for, this could be anything and could be null, so always double check the return value.</returns>
    public static TValue GetFieldValue<TValue>(this object instance, string fieldName, BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.NonPublic)
    {
        FieldInfo fieldInfo = instance.GetType().GetField(fieldName, bindingFlags);
        if (fieldInfo != null) //we found a field
        {
            // The cast unboxes, so for value types TValue must match the field type exactly: an
            // int field read as long throws InvalidCastException.
            return (TValue)fieldInfo.GetValue(instance);
        }
        else // we found a null field, god forbid
        {
            UnityEngine.Debug.LogError($"Reflection::GetFieldValue() {fieldName} field not found.");
            // A missing field yields null for references and 0 for numbers, which looks the same
            // as a real stored default.
            return default;
        }
    }

    /// <summary>
    /// This function will allow us to invoke a method with any parameters we inject. This function allows us to target any target's script by passing in their instance.
    /// This function will do all of the error checks necessary to not throw an error, and will return null if anything we pass in does not work to obtain our method.
    /// </summary>
    /// <typeparam name="TReturnType">The type that the function returns.</typeparam>
    /// <param name="instance">The instance of the target's script.</param>
    /// <param name="methodName">The method name in the target's script.</param>
    /// <param name="parameters">The parameters that the function takes in, if any.</param>
    public static TReturnType InvokeMethod<TReturnType>(this object instance, string methodName, object[] parameters)
    {
        // Only non-public instance methods are searched; a public method takes the error branch.
        // An overloaded name throws AmbiguousMatchException.
        MethodInfo methodInfo = instance.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.NonPublic);
        if (methodInfo != null) //we found a method
        {
            // Exceptions from the target arrive wrapped in TargetInvocationException. A void
            // method returns null, which throws when cast to a value-type TReturnType.
            return (TReturnType)methodInfo.Invoke(instance, parameters);
        }
        else //we found a null method, god forbid
        {
            UnityEngine.Debug.LogError($"Reflection::InvokeMethod() {methodName} methodName not found.");
            return default;
        }
    }
}
