/*
 * Exposes two constants of a Java enum, SkRemoteSessionNone and SkRemoteSessionTerminalServices,
 * through a sealed C# class. FromInt, ToInt, ValueOf and Values forward to the Java methods of the
 * same names through the static _members table. Returned Java references are wrapped by GetObject
 * or GetArray, which take over their local references.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Garravan.Client.Interop.Jni.Plusnative
{
	/// <summary>
	/// No Java wrapper class is built for this type, because the Java enum already exists under
	/// this exact path.
	/// </summary>
	[global::Android.Runtime.Register ("com/garravan/client/interop/jni/plusnative/SK_RemoteSessionTypes", DoNotGenerateAcw=true)]
	public sealed class SK_RemoteSessionTypes : global::Java.Lang.Enum {
		internal static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/garravan/client/interop/jni/plusnative/SK_RemoteSessionTypes", typeof (SK_RemoteSessionTypes));

		[global::Android.Runtime.Register ("SK_REMOTE_SESSION_NONE")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_RemoteSessionTypes SkRemoteSessionNone {
			// Reads the static field anew on each access and wraps it; the Java constant itself is
			// a single instance.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_RemoteSessionTypes> (_members.StaticFields.GetObjectValue ("SK_REMOTE_SESSION_NONE.Lcom/garravan/client/interop/jni/plusnative/SK_RemoteSessionTypes;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		[global::Android.Runtime.Register ("SK_REMOTE_SESSION_TERMINAL_SERVICES")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_RemoteSessionTypes SkRemoteSessionTerminalServices {
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_RemoteSessionTypes> (_members.StaticFields.GetObjectValue ("SK_REMOTE_SESSION_TERMINAL_SERVICES.Lcom/garravan/client/interop/jni/plusnative/SK_RemoteSessionTypes;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		/// <summary>
		/// Owned by _members; do not delete this handle.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Only the runtime creates wrappers through this constructor.
		/// </summary>
		internal SK_RemoteSessionTypes (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register ("fromInt", "(I)Lcom/garravan/client/interop/jni/plusnative/SK_RemoteSessionTypes;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_RemoteSessionTypes FromInt (int p0)
		{
			// The int argument needs no JNI reference, so nothing has to be released when the call
			// ends.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("fromInt.(I)Lcom/garravan/client/interop/jni/plusnative/SK_RemoteSessionTypes;", __args);
				// A null Java result becomes null here, so check before calling ToInt.
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_RemoteSessionTypes> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		[global::Android.Runtime.Register ("toInt", "()I", "")]
		public unsafe int ToInt () {
			const string __id = "toInt.()I";
			try {
				var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
				// The value comes from the Java enum's toInt through virtual dispatch.
				return __rm;
			} finally {
			}
		}

		[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/garravan/client/interop/jni/plusnative/SK_RemoteSessionTypes;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_RemoteSessionTypes ValueOf (string p0)
		{
			// The name is passed as a Java string local reference, which is deleted in the finally
			// block even if valueOf throws IllegalArgumentException for an unknown name.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/garravan/client/interop/jni/plusnative/SK_RemoteSessionTypes;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_RemoteSessionTypes> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		[global::Android.Runtime.Register ("values", "()[Lcom/garravan/client/interop/jni/plusnative/SK_RemoteSessionTypes;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_RemoteSessionTypes[] Values ()
		{
			const string __id = "values.()[Lcom/garravan/client/interop/jni/plusnative/SK_RemoteSessionTypes;";
			try {
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				// Each call returns a new managed array, in Java declaration order, that callers
				// may modify.
				return (global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_RemoteSessionTypes[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_RemoteSessionTypes));
			} finally {
			}
		}

	}
}
