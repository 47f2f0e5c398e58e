/*
 * Exposes three constants of a Java enum as static properties of a sealed C# class. ToInt, ValueOf
 * and Values forward to the Java methods of the same names through the shared _members lookup
 * table.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Garravan.Client.Interop.Jni.Plusnative
{
	/// <summary>
	/// Sealed, so no managed subclass can stand in for a Java constant; DoNotGenerateAcw means no
	/// Java wrapper class is built, because the Java enum already exists.
	/// </summary>
	[global::Android.Runtime.Register ("com/garravan/client/interop/jni/plusnative/SK_PathType", DoNotGenerateAcw=true)]
	public sealed class SK_PathType : global::Java.Lang.Enum {
		internal static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/garravan/client/interop/jni/plusnative/SK_PathType", typeof (SK_PathType));

		[global::Android.Runtime.Register ("SK_PATH_TYPE_FILE")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_PathType SkPathTypeFile {
			// The field is looked up by its "name.signature" id; if the signature does not match
			// the Java field's type exactly, the lookup throws the first time the field is used.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_PathType> (_members.StaticFields.GetObjectValue ("SK_PATH_TYPE_FILE.Lcom/garravan/client/interop/jni/plusnative/SK_PathType;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		[global::Android.Runtime.Register ("SK_PATH_TYPE_FOLDER")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_PathType SkPathTypeFolder {
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_PathType> (_members.StaticFields.GetObjectValue ("SK_PATH_TYPE_FOLDER.Lcom/garravan/client/interop/jni/plusnative/SK_PathType;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		[global::Android.Runtime.Register ("SK_PATH_TYPE_REGISTRY")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_PathType SkPathTypeRegistry {
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_PathType> (_members.StaticFields.GetObjectValue ("SK_PATH_TYPE_REGISTRY.Lcom/garravan/client/interop/jni/plusnative/SK_PathType;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Both threshold members report this binding's own Java class and managed type, which the
		/// Java.Lang.Object base uses when choosing how to invoke members on an instance.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Only the runtime calls this, passing a Java reference and a JniHandleOwnership value
		/// that says who owns it.
		/// </summary>
		internal SK_PathType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register ("toInt", "()I", "")]
		public unsafe int ToInt () {
			const string __id = "toInt.()I";
			try {
				// The integer is defined by the Java enum's toInt; the C# side keeps no table of
				// values.
				var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
				return __rm;
			} finally {
			}
		}

		[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/garravan/client/interop/jni/plusnative/SK_PathType;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_PathType ValueOf (string p0)
		{
			// The local string reference is released in the finally block whether valueOf returns
			// or throws.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/garravan/client/interop/jni/plusnative/SK_PathType;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_PathType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		[global::Android.Runtime.Register ("values", "()[Lcom/garravan/client/interop/jni/plusnative/SK_PathType;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_PathType[] Values ()
		{
			const string __id = "values.()[Lcom/garravan/client/interop/jni/plusnative/SK_PathType;";
			try {
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				// A Java enum's values() returns a new array on each call, and GetArray copies it
				// into a new managed array, so callers may modify the result freely.
				return (global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_PathType[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_PathType));
			} finally {
			}
		}

	}
}
