/*
 * Managed handle for a Java object holding one string, filled by native calls and read through
 * Value; LicenseManager uses it for the licence's end date and installation ID. Unlike the int and
 * double holders, each get and set here must create or release a Java string reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Garravan.Client.Interop.Jni.Plusnative.Pointers {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative.pointers']/class[@name='SK_StringPointer']"
	[global::Android.Runtime.Register ("com/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer", DoNotGenerateAcw=true)]
	public class SK_StringPointer : global::Java.Lang.Object {

		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer", typeof (SK_StringPointer));
		public override JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected SK_StringPointer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative.pointers']/class[@name='SK_StringPointer']/constructor[@name='SK_StringPointer' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe SK_StringPointer () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle already present means the Java object exists, so another must not be
			// created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Create the object, bind its local reference to this peer, then finish
				// construction.
				var __rm = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
				SetHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		public virtual unsafe string Value {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative.pointers']/class[@name='SK_StringPointer']/method[@name='getValue' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getValue", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getValue.()Ljava/lang/String;";
				try {
					// getValue hands back a Java string reference, not a value, so it still has to
					// be converted.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// Copies the Java string into a .NET string and, by TransferLocalRef, releases
					// the local reference, so repeated reads do not pile up references.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative.pointers']/class[@name='SK_StringPointer']/method[@name='setValue' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("setValue", "(Ljava/lang/String;)V", "")]
			set {
				const string __id = "setValue.(Ljava/lang/String;)V";
				// The .NET string is copied into a new Java string before the call and outside the
				// try, so the finally block only runs once that string exists.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Frees this call's local reference even when setValue throws; without it each
					// assignment would leak one.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

	}
}
