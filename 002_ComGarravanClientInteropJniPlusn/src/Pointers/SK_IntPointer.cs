/*
 * Managed handle for a Java object holding one int, used as an out-parameter: LicenseManager
 * passes fresh ones to PLUSNative calls and reads Value afterwards, for example the licence ID,
 * the days remaining, or the web service's result code, which must read 0.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Garravan.Client.Interop.Jni.Plusnative.Pointers {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative.pointers']/class[@name='SK_IntPointer']"
	[global::Android.Runtime.Register ("com/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer", DoNotGenerateAcw=true)]
	public class SK_IntPointer : global::Java.Lang.Object {

		/// <summary>
		/// Per-class JNI lookup table keyed by the Java class name; the overrides below all hand
		/// out this one instance.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer", typeof (SK_IntPointer));
		public override JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected SK_IntPointer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative.pointers']/class[@name='SK_IntPointer']/constructor[@name='SK_IntPointer' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe SK_IntPointer () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skip creation when a Java object is already bound to this peer.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Create the Java object, bind its local reference as this peer's handle, then
				// finish the Java constructor.
				var __rm = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
				SetHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Each access crosses into Java, so reading Value twice, as RefreshStatus does with the
		/// days remaining, costs two JNI calls.
		/// </summary>
		public virtual unsafe int Value {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative.pointers']/class[@name='SK_IntPointer']/method[@name='getValue' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getValue", "()I", "")]
			get {
				const string __id = "getValue.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative.pointers']/class[@name='SK_IntPointer']/method[@name='setValue' and count(parameter)=1 and parameter[1][@type='int']]"
			[global::Android.Runtime.Register ("setValue", "(I)V", "")]
			set {
				const string __id = "setValue.(I)V";
				try {
					// setValue takes a single int, so one stack-allocated argument slot carries
					// it.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

	}
}
