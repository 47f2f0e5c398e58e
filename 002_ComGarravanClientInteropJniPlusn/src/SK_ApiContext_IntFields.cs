/*
 * Binds a Java enum to a managed sealed class, with one static property for each named constant.
 * Each property reads the matching static field through the shared _members binding and wraps the
 * returned reference. ToInt asks the Java constant for its int value, ValueOf looks a constant up
 * by name, and Values returns every constant as a managed array. class_ref, ThresholdClass and
 * ThresholdType expose this binding's Java class and managed type to the base runtime.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Garravan.Client.Interop.Jni.Plusnative {
	/// <summary>
	/// DoNotGenerateAcw tells the build not to emit a Java callable wrapper, because the Java class
	/// already exists and this type only wraps it.
	/// </summary>
	[global::Android.Runtime.Register ("com/garravan/client/interop/jni/plusnative/SK_ApiContext_IntFields", DoNotGenerateAcw = true)]
	public sealed class SK_ApiContext_IntFields : global::Java.Lang.Enum {
		[Register ("SK_APICONTEXT_LICENSE_WRITABLE")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ApiContext_IntFields SkApicontextLicenseWritable {
			get {
				// The field key is the constant's name, a dot and the enum's own JNI type. The
				// getter reads the field again on each access and takes ownership of the returned
				// local reference.
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ApiContext_IntFields> (_members.StaticFields.GetObjectValue ("SK_APICONTEXT_LICENSE_WRITABLE.Lcom/garravan/client/interop/jni/plusnative/SK_ApiContext_IntFields;").Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		[Register ("SK_APICONTEXT_NET_SESSION_DATE_TIME_THRESHOLD")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ApiContext_IntFields SkApicontextNetSessionDateTimeThreshold {
			get {
				// Same lookup pattern as the property above; only the field name in the key
				// differs.
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ApiContext_IntFields> (_members.StaticFields.GetObjectValue ("SK_APICONTEXT_NET_SESSION_DATE_TIME_THRESHOLD.Lcom/garravan/client/interop/jni/plusnative/SK_ApiContext_IntFields;").Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		[Register ("SK_APICONTEXT_NET_SESSION_VALIDATE_SYS_IDENTIFIERS")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ApiContext_IntFields SkApicontextNetSessionValidateSysIdentifiers {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ApiContext_IntFields> (_members.StaticFields.GetObjectValue ("SK_APICONTEXT_NET_SESSION_VALIDATE_SYS_IDENTIFIERS.Lcom/garravan/client/interop/jni/plusnative/SK_ApiContext_IntFields;").Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// A new constant on the Java side needs its own property in this shape, with the key built
		/// from its exact field name.
		/// </summary>
		[Register ("SK_APICONTEXT_PRODUCTID")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ApiContext_IntFields SkApicontextProductid {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ApiContext_IntFields> (_members.StaticFields.GetObjectValue ("SK_APICONTEXT_PRODUCTID.Lcom/garravan/client/interop/jni/plusnative/SK_ApiContext_IntFields;").Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		[Register ("SK_APICONTEXT_PRODUCTOPTIONID")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ApiContext_IntFields SkApicontextProductoptionid {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ApiContext_IntFields> (_members.StaticFields.GetObjectValue ("SK_APICONTEXT_PRODUCTOPTIONID.Lcom/garravan/client/interop/jni/plusnative/SK_ApiContext_IntFields;").Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		[Register ("SK_APICONTEXT_WEBSERVICE_CONNECTTIMEOUT")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ApiContext_IntFields SkApicontextWebserviceConnecttimeout {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ApiContext_IntFields> (_members.StaticFields.GetObjectValue ("SK_APICONTEXT_WEBSERVICE_CONNECTTIMEOUT.Lcom/garravan/client/interop/jni/plusnative/SK_ApiContext_IntFields;").Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		[Register ("SK_APICONTEXT_WEBSERVICE_READTIMEOUT")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ApiContext_IntFields SkApicontextWebserviceReadtimeout {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ApiContext_IntFields> (_members.StaticFields.GetObjectValue ("SK_APICONTEXT_WEBSERVICE_READTIMEOUT.Lcom/garravan/client/interop/jni/plusnative/SK_ApiContext_IntFields;").Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Returns the handle of the Java class reference that _members holds. It is a borrowed
		/// handle, so callers must not delete it.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// The shared binding for this enum, used for every field read, method call and array
		/// conversion in the class. The base class reaches it through the JniPeerMembers override
		/// below.
		/// </summary>
		internal new static readonly JniPeerMembers _members = new XAPeerMembers ("com/garravan/client/interop/jni/plusnative/SK_ApiContext_IntFields", typeof (SK_ApiContext_IntFields));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// These two overrides report this type's Java class and managed type to the base runtime's
		/// member-invocation machinery.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when wrapping an existing Java reference. transfer tells the base class whether to
		/// take over the handle or make its own reference.
		/// </summary>
		internal SK_ApiContext_IntFields (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ApiContext_IntFields']/method[@name='toInt' and count(parameter)=0]"
		[global::Android.Runtime.Register ("toInt", "()I", "")]
		public unsafe int ToInt ()
		{
			// The empty finally holds no cleanup, because the call needs no arguments and creates
			// no references.
			try {
				// The call goes through the instance binding with this as the target, so the int
				// comes from the Java object that this wrapper stands for.
				var __rm = _members.InstanceMethods.InvokeAbstractInt32Method ("toInt.()I", this, null);
				return __rm;
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ApiContext_IntFields']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/garravan/client/interop/jni/plusnative/SK_ApiContext_IntFields;", "")]
		public unsafe static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ApiContext_IntFields? ValueOf (string? p0)
		{
			// The name becomes a Java string local reference, which the finally deletes after the
			// lookup.
			var native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// As with any Java enum, valueOf throws for a name that matches no constant. That
				// exception comes back through this call rather than as a null result.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/garravan/client/interop/jni/plusnative/SK_ApiContext_IntFields;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ApiContext_IntFields> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ApiContext_IntFields']/method[@name='values' and count(parameter)=0]"
		[global::Android.Runtime.Register ("values", "()[Lcom/garravan/client/interop/jni/plusnative/SK_ApiContext_IntFields;", "")]
		public unsafe static new global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ApiContext_IntFields[]? Values ()
		{
			try {
				var __rm = _members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/garravan/client/interop/jni/plusnative/SK_ApiContext_IntFields;", null);
				// GetArray turns the returned Java array into a managed array of enum wrappers and
				// takes over the array's local reference. The new modifier hides the base Enum
				// member of the same name.
				return (global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ApiContext_IntFields[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ApiContext_IntFields));
			} finally {
			}
		}
	}
}
