/*
 * Exposes a Java enum to C# as a sealed wrapper class. Each static property reads one enum
 * constant from the Java class by field name and signature. ToInt, ValueOf and Values forward to
 * the Java methods of the same names, all through the shared _members table. Every Java reference
 * that JNI returns is handed to GetObject or GetArray, which wrap it and free the local reference,
 * so no method here deletes a result itself.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Garravan.Client.Interop.Jni.Plusnative
{
	/// <summary>
	/// DoNotGenerateAcw means the build emits no Java callable wrapper for this type, because the
	/// named Java class already exists; the path must match that class exactly or peer lookup fails
	/// at run time.
	/// </summary>
	[global::Android.Runtime.Register ("com/garravan/client/interop/jni/plusnative/SK_ApiContext_StringFields", DoNotGenerateAcw=true)]
	public sealed class SK_ApiContext_StringFields : global::Java.Lang.Enum {
		/// <summary>
		/// Resolves and caches field and method IDs for the Java class from the "name.signature"
		/// strings used below; it is static, so every instance and static member shares one lookup
		/// table.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/garravan/client/interop/jni/plusnative/SK_ApiContext_StringFields", typeof (SK_ApiContext_StringFields));

		[global::Android.Runtime.Register ("SK_APICONTEXT_ENVELOPEKEY")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ApiContext_StringFields SkApicontextEnvelopekey {
			// Each read performs a fresh JNI static field fetch and wraps the result, and nothing
			// is cached on the managed side, so hoist the value out of hot loops; TransferLocalRef
			// gives the fetched local reference to GetObject, which frees it.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ApiContext_StringFields> (_members.StaticFields.GetObjectValue ("SK_APICONTEXT_ENVELOPEKEY.Lcom/garravan/client/interop/jni/plusnative/SK_ApiContext_StringFields;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		[global::Android.Runtime.Register ("SK_APICONTEXT_PRODUCTVERSION")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ApiContext_StringFields SkApicontextProductversion {
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ApiContext_StringFields> (_members.StaticFields.GetObjectValue ("SK_APICONTEXT_PRODUCTVERSION.Lcom/garravan/client/interop/jni/plusnative/SK_ApiContext_StringFields;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		[global::Android.Runtime.Register ("SK_APICONTEXT_WEBSERVICE_PROXY")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ApiContext_StringFields SkApicontextWebserviceProxy {
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ApiContext_StringFields> (_members.StaticFields.GetObjectValue ("SK_APICONTEXT_WEBSERVICE_PROXY.Lcom/garravan/client/interop/jni/plusnative/SK_ApiContext_StringFields;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		[global::Android.Runtime.Register ("SK_APICONTEXT_WEBSERVICE_PROXYPASSWORD")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ApiContext_StringFields SkApicontextWebserviceProxypassword {
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ApiContext_StringFields> (_members.StaticFields.GetObjectValue ("SK_APICONTEXT_WEBSERVICE_PROXYPASSWORD.Lcom/garravan/client/interop/jni/plusnative/SK_ApiContext_StringFields;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		[global::Android.Runtime.Register ("SK_APICONTEXT_WEBSERVICE_PROXYUSERNAME")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ApiContext_StringFields SkApicontextWebserviceProxyusername {
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ApiContext_StringFields> (_members.StaticFields.GetObjectValue ("SK_APICONTEXT_WEBSERVICE_PROXYUSERNAME.Lcom/garravan/client/interop/jni/plusnative/SK_ApiContext_StringFields;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		/// <summary>
		/// Handle of the Java class, owned by _members; code may pass it to JNI calls but must not
		/// delete it.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, this tells the Java.Lang.Object base which Java class and
		/// managed type this binding itself stands for, so the base can compare them with an
		/// instance's real type.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The runtime uses this to wrap an existing Java constant; because it is internal, code
		/// outside this assembly cannot create new values.
		/// </summary>
		internal SK_ApiContext_StringFields (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register ("toInt", "()I", "")]
		public unsafe int ToInt () {
			const string __id = "toInt.()I";
			try {
				// Calls toInt through virtual dispatch on the Java object, so the integer comes
				// from the Java side; no mapping is kept in C#.
				var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
				return __rm;
			} finally {
			}
		}

		[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/garravan/client/interop/jni/plusnative/SK_ApiContext_StringFields;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ApiContext_StringFields ValueOf (string p0)
		{
			// NewString creates the Java string as a local reference; the finally block deletes it
			// even when valueOf throws, so repeated calls do not fill the local reference table.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// For a name that matches no constant, a Java enum's valueOf throws
				// IllegalArgumentException, which reaches C# as a managed exception.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/garravan/client/interop/jni/plusnative/SK_ApiContext_StringFields;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ApiContext_StringFields> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		[global::Android.Runtime.Register ("values", "()[Lcom/garravan/client/interop/jni/plusnative/SK_ApiContext_StringFields;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ApiContext_StringFields[] Values ()
		{
			const string __id = "values.()[Lcom/garravan/client/interop/jni/plusnative/SK_ApiContext_StringFields;";
			try {
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				// GetArray copies the Java array into a managed array of wrappers, in the Java
				// enum's declaration order, and takes over the local array reference.
				return (global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ApiContext_StringFields[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ApiContext_StringFields));
			} finally {
			}
		}

	}
}
