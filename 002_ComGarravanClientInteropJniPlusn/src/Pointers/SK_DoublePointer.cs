/*
 * Managed handle for a Java object holding one double, so a native call can fill in a value the
 * caller then reads through Value; each get or set of Value is a JNI call to the Java object's
 * getValue or setValue.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Garravan.Client.Interop.Jni.Plusnative.Pointers {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative.pointers']/class[@name='SK_DoublePointer']"
	[global::Android.Runtime.Register ("com/garravan/client/interop/jni/plusnative/pointers/SK_DoublePointer", DoNotGenerateAcw=true)]
	public class SK_DoublePointer : global::Java.Lang.Object {

		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/garravan/client/interop/jni/plusnative/pointers/SK_DoublePointer", typeof (SK_DoublePointer));
		public override JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected SK_DoublePointer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative.pointers']/class[@name='SK_DoublePointer']/constructor[@name='SK_DoublePointer' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe SK_DoublePointer () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means the Java object already exists, so construction stops here.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Makes the Java object, takes over its local reference as this peer's handle,
				// then completes construction.
				var __rm = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
				SetHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Not a cached field: each read returns whatever the Java object holds now, for example
		/// after a native call wrote to it.
		/// </summary>
		public virtual unsafe double Value {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative.pointers']/class[@name='SK_DoublePointer']/method[@name='getValue' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getValue", "()D", "")]
			get {
				// Method name plus JNI signature, here no arguments returning a double, by which
				// the Java method is looked up.
				const string __id = "getValue.()D";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualDoubleMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative.pointers']/class[@name='SK_DoublePointer']/method[@name='setValue' and count(parameter)=1 and parameter[1][@type='double']]"
			[global::Android.Runtime.Register ("setValue", "(D)V", "")]
			set {
				const string __id = "setValue.(D)V";
				try {
					// One argument slot on the stack for the single double; a primitive holds no
					// JNI reference, so nothing is released afterwards.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

	}
}
