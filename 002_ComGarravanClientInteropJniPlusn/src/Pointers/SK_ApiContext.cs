/*
 * Managed handle for a Java SK_ApiContext object, which LicenseManager creates and passes to every
 * PLUSNative call as the licence library's context; it has no members of its own beyond
 * construction.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Garravan.Client.Interop.Jni.Plusnative.Pointers {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative.pointers']/class[@name='SK_ApiContext']"
	[global::Android.Runtime.Register ("com/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext", DoNotGenerateAcw=true)]
	public class SK_ApiContext : global::Java.Lang.Object {

		/// <summary>
		/// One lookup table per class, built from the Java class name, through which construction
		/// finds the Java class and its constructor.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext", typeof (SK_ApiContext));
		public override JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference instead of creating an object; the ownership value says
		/// whether this peer takes over that reference.
		/// </summary>
		protected SK_ApiContext (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative.pointers']/class[@name='SK_ApiContext']/constructor[@name='SK_ApiContext' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe SK_ApiContext () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle already set means the Java object exists, so none is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Creates the Java object with its no-argument constructor, binds the reference to
				// this peer, then finishes construction; Finish receives this peer, so the handle
				// is bound first.
				var __rm = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
				SetHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

	}
}
