/*
 * Managed view of a Java enum with two constants, each read from the Java class's static field
 * when its property is used; ToInt gets the constant's number from the Java side.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Garravan.Client.Interop.Jni.Plusnative
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_SystemIdentifierAlgorithm']"
	[global::Android.Runtime.Register ("com/garravan/client/interop/jni/plusnative/SK_SystemIdentifierAlgorithm", DoNotGenerateAcw=true)]
	public sealed class SK_SystemIdentifierAlgorithm : global::Java.Lang.Enum {
		/// <summary>
		/// Per-class lookup table used for the static-field reads and the toInt call.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/garravan/client/interop/jni/plusnative/SK_SystemIdentifierAlgorithm", typeof (SK_SystemIdentifierAlgorithm));

		[global::Android.Runtime.Register ("SK_SYSTEM_IDENTIFIER_ALGORITHM_COMPUTERNAME")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_SystemIdentifierAlgorithm SkSystemIdentifierAlgorithmComputername {
			// Reads the static field through JNI on every access and wraps the returned local
			// reference, taking it over, as a managed instance of this enum.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_SystemIdentifierAlgorithm> (_members.StaticFields.GetObjectValue ("SK_SYSTEM_IDENTIFIER_ALGORITHM_COMPUTERNAME.Lcom/garravan/client/interop/jni/plusnative/SK_SystemIdentifierAlgorithm;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		[global::Android.Runtime.Register ("SK_SYSTEM_IDENTIFIER_ALGORITHM_HARDDISKVOLUMESERIALS")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_SystemIdentifierAlgorithm SkSystemIdentifierAlgorithmHarddiskvolumeserials {
			// Same static-field read as the first constant, with its own field name and the enum's
			// type signature.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_SystemIdentifierAlgorithm> (_members.StaticFields.GetObjectValue ("SK_SYSTEM_IDENTIFIER_ALGORITHM_HARDDISKVOLUMESERIALS.Lcom/garravan/client/interop/jni/plusnative/SK_SystemIdentifierAlgorithm;").Handle, JniHandleOwnership.TransferLocalRef); }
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
		/// Internal, so only this binding wraps Java references as enum values; code outside it
		/// cannot create a constant.
		/// </summary>
		internal SK_SystemIdentifierAlgorithm (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register ("toInt", "()I", "")]
		public unsafe int ToInt () {
			// toInt takes no arguments and returns an int; the value comes from the Java object,
			// not from the managed side.
			const string __id = "toInt.()I";
			try {
				var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
				return __rm;
			} finally {
			}
		}

	}
}
