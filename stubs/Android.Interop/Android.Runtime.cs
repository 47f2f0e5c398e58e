// Stands for Mono.Android's Android.Runtime: the Register attribute, handle ownership and the JNIEnv helpers the
// PLUSNative binding uses, over the reference table of the Java VM stand-in (Jvm.cs).
using System;
using Android.Interop;
using Java.Interop;

namespace Android.Runtime
{
	[AttributeUsage (AttributeTargets.All, AllowMultiple = false)]
	public sealed class RegisterAttribute : Attribute
	{
		/// <summary>
		/// Unlike Mono.Android's attribute, which keeps name, signature and connector as
		/// properties, these constructors discard their arguments.
		/// </summary>
		public RegisterAttribute (string name) { }

		public RegisterAttribute (string name, string signature, string connector) { }

		public bool DoNotGenerateAcw { get; set; }
	}

	public enum JniHandleOwnership
	{
		DoNotTransfer = 0,
		TransferLocalRef = 1,
	}

	public static class JNIEnv
	{
		public static IntPtr NewString (string text) => Jvm.NewRef (text);

		public static void DeleteLocalRef (IntPtr handle) => Jvm.DeleteRef (handle);

		public static string GetString (IntPtr handle, JniHandleOwnership transfer)
		{
			var s = (string) Jvm.Deref (handle);
			if (transfer != JniHandleOwnership.DoNotTransfer)
				Jvm.DeleteRef (handle);
			return s;
		}

		public static Array GetArray (IntPtr handle, JniHandleOwnership transfer, Type elementType)
		{
			if (Jvm.Deref (handle) is not object[] items)
				return null;
			if (transfer != JniHandleOwnership.DoNotTransfer)
				Jvm.DeleteRef (handle);
			var array = Array.CreateInstance (elementType, items.Length);
			for (int i = 0; i < items.Length; i++)
				array.SetValue (Java.Lang.Object.GetObject (Jvm.NewRef (items [i]), JniHandleOwnership.TransferLocalRef, elementType), i);
			return array;
		}
	}

	public class XAPeerMembers : JniPeerMembers
	{
		public XAPeerMembers (string jniPeerTypeName, Type managedPeerType) : base (jniPeerTypeName, managedPeerType) { }
	}
}
