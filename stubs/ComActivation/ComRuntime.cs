// Stand-in for the COM runtime's answers about objects and classes, which Windows gives and Mono refuses for the
// managed stand-ins: the wrappers' reference counts (Marshal.ReleaseComObject, FinalReleaseComObject,
// IsComObject), the class registry (Type.GetTypeFromProgID, Type.GetTypeFromCLSID, Marshal.GetTypeFromCLSID) and
// the running object table (Marshal.GetActiveObject), and late binding by name (Type.InvokeMember reaches a wrapper's
// IDispatch, which finds instance members without BindingFlags.Instance). Lib.Harmony puts a prefix on each of Mono's
// methods that answers for stand-in objects and registered classes (ComFactory) and hands everything else to Mono's method.
// IsComObject is one of Mono's internal calls, which has no body for a prefix to wrap: it is detoured whole to a
// method that answers for stand-ins and, for any other object, as Mono does (true only for a runtime-callable
// wrapper). The framework's own code (Mono's marshalling, WinForms, component model) asks it too, to tell a wrapper
// from a managed object: it gets Mono's answer.
// Mono finalizes every object when the process ends, reachable or not, in no set order, and a detour's finalizer
// (MonoMod's, inside Harmony) undoes it: a finalizer that ran after it (one releasing a stand-in) met Mono's method.
// The detours stay in force until the process ends, as the COM runtime's answers do on Windows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using HarmonyLib;

namespace ComActivation
{
    internal static class ComRuntime
    {
        private const int CO_E_CLASSSTRING = unchecked((int)0x800401F3);
        private const int MK_E_UNAVAILABLE = unchecked((int)0x800401E3);
        private const int REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);

        private static object s_isComObjectDetour;

        internal static void Install()
        {
            var harmony = new Harmony("ComActivation.ComRuntime");
            Prefix(harmony, typeof(Marshal).GetMethod("ReleaseComObject"), nameof(Release));
            Prefix(harmony, typeof(Marshal).GetMethod("FinalReleaseComObject"), nameof(Release));
            Prefix(harmony, typeof(Marshal).GetMethod("GetTypeFromCLSID"), nameof(TypeFromClsid));
            Prefix(harmony, typeof(Marshal).GetMethod("GetActiveObject"), nameof(ActiveObject));
            foreach (MethodInfo method in typeof(Type).GetMethods(BindingFlags.Public | BindingFlags.Static))
            {
                if (method.Name == "GetTypeFromProgID")
                    Prefix(harmony, method, nameof(TypeFromProgId));
                else if (method.Name == "GetTypeFromCLSID")
                    Prefix(harmony, method, nameof(TypeFromClsid));
            }
            Prefix(harmony, typeof(Type).Assembly.GetType("System.RuntimeType").GetMethod("InvokeMember", new[] { typeof(string), typeof(BindingFlags),
                typeof(Binder), typeof(object), typeof(object[]), typeof(ParameterModifier[]), typeof(System.Globalization.CultureInfo), typeof(string[]) }), nameof(LateBound));
            // Harmony's own detour (MonoMod), which it keeps internal, replaces the body-less internal call.
            Type factory = typeof(Harmony).Assembly.GetType("MonoMod.Core.DetourFactory", true);
            const BindingFlags any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;
            s_isComObjectDetour = factory.GetMethod("CreateDetour", any).Invoke(null, new object[]
            {
                factory.GetProperty("Current", any).GetValue(null),
                typeof(Marshal).GetMethod("IsComObject"),
                typeof(ComRuntime).GetMethod(nameof(IsComObject), any),
                true,
            });
            var detours = (IDictionary)typeof(Harmony).Assembly.GetType("HarmonyLib.PatchTools", true).GetField("detours", any).GetValue(null);
            var kept = new HashSet<object>();
            foreach (object detour in detours.Values)
                KeepToTheEnd(detour, kept);
            KeepToTheEnd(s_isComObjectDetour, kept);
        }

        /// <summary>A detour and the objects of Harmony's assembly that it holds are not finalized.</summary>
        private static void KeepToTheEnd(object o, HashSet<object> kept)
        {
            if (o == null || o.GetType().Assembly != typeof(Harmony).Assembly || !kept.Add(o))
                return;
            GC.SuppressFinalize(o);
            for (Type type = o.GetType(); type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.FieldType.IsValueType)
                        KeepToTheEnd(field.GetValue(o), kept);
                }
            }
        }

        private static void Prefix(Harmony harmony, MethodInfo original, string prefix)
        {
            harmony.Patch(original, new HarmonyMethod(typeof(ComRuntime).GetMethod(prefix, BindingFlags.NonPublic | BindingFlags.Static)));
        }

        private static bool IsComObject(object o)
        {
            if (o != null && o.GetType().IsCOMObject)
                return true;
            Assembly caller = new StackFrame(1).GetMethod()?.DeclaringType?.Assembly;
            return caller != null && caller != typeof(object).Assembly && !caller.GlobalAssemblyCache && ComFactory.StandsForComObject(o);
        }

        /// <summary>A stand-in's last reference is released (0) and the object stays as it is.</summary>
        private static bool Release(object o, ref int __result)
        {
            if (!ComFactory.StandsForComObject(o))
                return true;
            __result = 0;
            return false;
        }

        /// <summary>The registered class of a ProgID; unregistered: null, or CO_E_CLASSSTRING when asked to throw.</summary>
        private static bool TypeFromProgId(MethodBase __originalMethod, object[] __args, ref Type __result)
        {
            __result = ComFactory.TypeOf((string)__args[0]);
            if (__result == null && ThrowOnError(__originalMethod, __args))
                throw new COMException("Invalid class string", CO_E_CLASSSTRING);
            return false;
        }

        /// <summary>The registered class of a CLSID; unregistered: null, or REGDB_E_CLASSNOTREG when asked to throw.</summary>
        private static bool TypeFromClsid(MethodBase __originalMethod, object[] __args, ref Type __result)
        {
            __result = ComFactory.TypeOf((Guid)__args[0]);
            if (__result == null && ThrowOnError(__originalMethod, __args))
                throw new COMException("Class not registered", REGDB_E_CLASSNOTREG);
            return false;
        }

        private static bool ThrowOnError(MethodBase method, object[] args)
        {
            ParameterInfo[] parameters = method.GetParameters();
            for (int i = 0; i < parameters.Length; i++)
            {
                if (parameters[i].Name == "throwOnError")
                    return (bool)args[i];
            }
            return false;
        }

        /// <summary>A stand-in is bound late as IDispatch binds: by name, among its public instance members.</summary>
        private static void LateBound(ref BindingFlags __1, object __3)
        {
            if (ComFactory.StandsForComObject(__3))
                __1 |= BindingFlags.Instance | BindingFlags.Public;
        }

        /// <summary>The running stand-in registered under the ProgID, else MK_E_UNAVAILABLE as Windows gives.</summary>
        private static bool ActiveObject(string progID, ref object __result)
        {
            __result = ComFactory.ActiveObject(progID);
            if (__result == null)
                throw new COMException("Operation unavailable", MK_E_UNAVAILABLE);
            return false;
        }
    }
}
