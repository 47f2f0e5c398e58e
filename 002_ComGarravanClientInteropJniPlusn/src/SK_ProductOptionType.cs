/*
 * Exposes a Java enum's constants through a sealed C# wrapper that converts in both directions.
 * FromInt turns an integer into a constant and ToInt turns a constant back into its integer, while
 * ValueOf and Values look constants up by name or list them all. Every call crosses JNI through
 * the shared _members table, and each returned Java reference goes to GetObject or GetArray, which
 * wrap it and free the local reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Garravan.Client.Interop.Jni.Plusnative
{
	/// <summary>
	/// The class path must match the Java enum exactly, because _members resolves every field and
	/// method against it.
	/// </summary>
	[global::Android.Runtime.Register ("com/garravan/client/interop/jni/plusnative/SK_ProductOptionType", DoNotGenerateAcw=true)]
	public sealed class SK_ProductOptionType : global::Java.Lang.Enum {
		/// <summary>
		/// Caches the JNI IDs behind the "name.signature" strings used below; one static instance
		/// serves all members.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/garravan/client/interop/jni/plusnative/SK_ProductOptionType", typeof (SK_ProductOptionType));

		[global::Android.Runtime.Register ("SK_PRODUCT_OPTION_TYPE_ACTIVATIONCODE")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ProductOptionType SkProductOptionTypeActivationcode {
			// Each getter reads the Java static field again and wraps it. Java enum constants are
			// single instances, so every read refers to the same Java object.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ProductOptionType> (_members.StaticFields.GetObjectValue ("SK_PRODUCT_OPTION_TYPE_ACTIVATIONCODE.Lcom/garravan/client/interop/jni/plusnative/SK_ProductOptionType;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		[global::Android.Runtime.Register ("SK_PRODUCT_OPTION_TYPE_ACTIVATIONCODE_WITH_DAYSLEFT")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ProductOptionType SkProductOptionTypeActivationcodeWithDaysleft {
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ProductOptionType> (_members.StaticFields.GetObjectValue ("SK_PRODUCT_OPTION_TYPE_ACTIVATIONCODE_WITH_DAYSLEFT.Lcom/garravan/client/interop/jni/plusnative/SK_ProductOptionType;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		[global::Android.Runtime.Register ("SK_PRODUCT_OPTION_TYPE_ACTIVATIONCODE_WITH_FIXEDVALUE")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ProductOptionType SkProductOptionTypeActivationcodeWithFixedvalue {
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ProductOptionType> (_members.StaticFields.GetObjectValue ("SK_PRODUCT_OPTION_TYPE_ACTIVATIONCODE_WITH_FIXEDVALUE.Lcom/garravan/client/interop/jni/plusnative/SK_ProductOptionType;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		[global::Android.Runtime.Register ("SK_PRODUCT_OPTION_TYPE_ACTIVATIONCODE_WITH_QUANTITY")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ProductOptionType SkProductOptionTypeActivationcodeWithQuantity {
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ProductOptionType> (_members.StaticFields.GetObjectValue ("SK_PRODUCT_OPTION_TYPE_ACTIVATIONCODE_WITH_QUANTITY.Lcom/garravan/client/interop/jni/plusnative/SK_ProductOptionType;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		[global::Android.Runtime.Register ("SK_PRODUCT_OPTION_TYPE_CUSTOM")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ProductOptionType SkProductOptionTypeCustom {
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ProductOptionType> (_members.StaticFields.GetObjectValue ("SK_PRODUCT_OPTION_TYPE_CUSTOM.Lcom/garravan/client/interop/jni/plusnative/SK_ProductOptionType;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		[global::Android.Runtime.Register ("SK_PRODUCT_OPTION_TYPE_DOWNLOADABLE_LICENSE_WITH_TRIGGERCODE_VALIDATION")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ProductOptionType SkProductOptionTypeDownloadableLicenseWithTriggercodeValidation {
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ProductOptionType> (_members.StaticFields.GetObjectValue ("SK_PRODUCT_OPTION_TYPE_DOWNLOADABLE_LICENSE_WITH_TRIGGERCODE_VALIDATION.Lcom/garravan/client/interop/jni/plusnative/SK_ProductOptionType;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		[global::Android.Runtime.Register ("SK_PRODUCT_OPTION_TYPE_VOLUME_LICENSE")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ProductOptionType SkProductOptionTypeVolumeLicense {
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ProductOptionType> (_members.StaticFields.GetObjectValue ("SK_PRODUCT_OPTION_TYPE_VOLUME_LICENSE.Lcom/garravan/client/interop/jni/plusnative/SK_ProductOptionType;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		/// <summary>
		/// The Java class handle belongs to _members; code in this assembly may use it but must not
		/// delete it.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Points the Java.Lang.Enum base at this type's member table, so inherited calls resolve
		/// against this Java class.
		/// </summary>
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
		/// Used only by the runtime to wrap an existing Java constant; no public path creates new
		/// values.
		/// </summary>
		internal SK_ProductOptionType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register ("fromInt", "(I)Lcom/garravan/client/interop/jni/plusnative/SK_ProductOptionType;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ProductOptionType FromInt (int p0)
		{
			// The int is passed by value, so unlike ValueOf there is no local reference to free
			// afterwards.
			try {
				// stackalloc keeps the one-slot argument buffer on the stack, which lasts long
				// enough because the JNI call returns before the method does.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("fromInt.(I)Lcom/garravan/client/interop/jni/plusnative/SK_ProductOptionType;", __args);
				// A null Java result arrives as a zero handle, for which GetObject returns null,
				// so check the result before calling ToInt on it.
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ProductOptionType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		[global::Android.Runtime.Register ("toInt", "()I", "")]
		public unsafe int ToInt () {
			const string __id = "toInt.()I";
			try {
				// Runs toInt through virtual dispatch on the Java object; the integers are defined
				// only on the Java side.
				var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
				return __rm;
			} finally {
			}
		}

		[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/garravan/client/interop/jni/plusnative/SK_ProductOptionType;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ProductOptionType ValueOf (string p0)
		{
			// The C# name becomes a Java string local reference. Java enum names are
			// case-sensitive, so "A" and "a" are different lookups.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// An unknown name makes the Java enum's valueOf throw IllegalArgumentException,
				// which reaches C# as a managed exception.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/garravan/client/interop/jni/plusnative/SK_ProductOptionType;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ProductOptionType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Runs on both success and failure, so the string reference never outlives the
				// call.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		[global::Android.Runtime.Register ("values", "()[Lcom/garravan/client/interop/jni/plusnative/SK_ProductOptionType;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ProductOptionType[] Values ()
		{
			const string __id = "values.()[Lcom/garravan/client/interop/jni/plusnative/SK_ProductOptionType;";
			try {
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				// GetArray builds a managed array of wrappers in the Java declaration order and
				// takes over the local array reference.
				return (global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ProductOptionType[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ProductOptionType));
			} finally {
			}
		}

	}
}
