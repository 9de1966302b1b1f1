// Stand-in for Mono.Android's Android.Runtime.JNIEnv, JValue and JniHandleOwnership: the JNI functions that the
// binding calls, carried out on the stand-in VM's handle table (JavaVM.cs) instead of ART.
using System;
using System.Runtime.InteropServices;

namespace Android.Runtime {

	public enum JniHandleOwnership {
		DoNotTransfer = 0,
		TransferLocalRef = 1,
	}

	// One argument or result of a JNI call.
	[StructLayout (LayoutKind.Explicit)]
	public struct JValue {

		[FieldOffset (0)] bool z;
		[FieldOffset (0)] int i;
		[FieldOffset (0)] IntPtr l;

		public JValue (bool value) : this ()
		{
			z = value;
		}

		public JValue (int value) : this ()
		{
			i = value;
		}

		public JValue (IntPtr value) : this ()
		{
			l = value;
		}

		public JValue (IJavaObject value) : this (value == null ? IntPtr.Zero : value.Handle)
		{
		}

		// What the Java side reads of an argument or result: a boolean, an int, a reference.
		public bool Z => z;
		public int I => i;
		public IntPtr L => l;
	}

	public static class JNIEnv {

		public static IntPtr FindClass (string classname)
		{
			return JavaVM.FindClass (classname).NewLocalRef ();
		}

		public static IntPtr GetObjectClass (IntPtr jobject)
		{
			return FindClass (JavaVM.Dereference (jobject).ClassName);
		}

		public static string GetClassNameFromInstance (IntPtr jobject)
		{
			return JavaVM.Dereference (jobject).ClassName.Replace ('/', '.');
		}

		public static bool IsInstanceOf (IntPtr jobject, IntPtr jclass)
		{
			return JavaVM.Dereference (jobject).IsInstanceOf (((JavaClass) JavaVM.Dereference (jclass)).Name);
		}

		public static IntPtr GetMethodID (IntPtr jclass, string name, string sig)
		{
			return JavaVM.GetMethodID (name, sig);
		}

		// Local and global references are alike here: a handle to the object until it is deleted.
		public static IntPtr NewGlobalRef (IntPtr jobject)
		{
			return JavaVM.Dereference (jobject).NewLocalRef ();
		}

		public static void DeleteGlobalRef (IntPtr jobject)
		{
			JavaVM.DeleteReference (jobject);
		}

		public static void DeleteLocalRef (IntPtr jobject)
		{
			JavaVM.DeleteReference (jobject);
		}

		public static IntPtr NewString (string text)
		{
			return text == null ? IntPtr.Zero : new JavaString (text).NewLocalRef ();
		}

		public static string GetString (IntPtr value, JniHandleOwnership transfer)
		{
			if (value == IntPtr.Zero)
				return null;
			string text = ((JavaString) JavaVM.Dereference (value)).Value;
			if (transfer == JniHandleOwnership.TransferLocalRef)
				DeleteLocalRef (value);
			return text;
		}

		// The Java object of a C# Java.Lang.Object subclass, before its Java constructor runs.
		public static IntPtr StartCreateInstance (string jniClassName, string jniCtorSignature)
		{
			return new CallableWrapper (jniClassName).NewLocalRef ();
		}

		// Runs the Java constructor of a callable wrapper: on Android it ties the Java object to its C# peer, which
		// Java.Lang.Object's constructor has already done here, so nothing is left to do.
		public static void FinishCreateInstance (IntPtr instance, string jniCtorSignature)
		{
		}

		public static unsafe void CallVoidMethod (IntPtr jobject, IntPtr jmethod)
		{
			JavaVM.Call (jobject, jmethod, null);
		}

		public static unsafe void CallVoidMethod (IntPtr jobject, IntPtr jmethod, JValue* parms)
		{
			JavaVM.Call (jobject, jmethod, parms);
		}

		public static unsafe bool CallBooleanMethod (IntPtr jobject, IntPtr jmethod, JValue* parms)
		{
			return JavaVM.Call (jobject, jmethod, parms).Z;
		}

		public static unsafe IntPtr CallObjectMethod (IntPtr jobject, IntPtr jmethod)
		{
			return JavaVM.Call (jobject, jmethod, null).L;
		}
	}
}
