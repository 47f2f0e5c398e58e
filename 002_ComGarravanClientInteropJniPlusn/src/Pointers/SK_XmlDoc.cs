/*
 * Managed binding for the Java class SK_XmlDoc that lets C# code hold and create its instances
 * through JNI. A single shared peer-members table resolves the Java class and its methods, and the
 * static Empty method calls the Java factory and wraps the returned reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Garravan.Client.Interop.Jni.Plusnative.Pointers {
	// Metadata.xml XPath reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative.pointers']/class[@name='SK_XmlDoc']"
	[global::Android.Runtime.Register ("com/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc", DoNotGenerateAcw=true)]
	public class SK_XmlDoc : global::Java.Lang.Object {

		/// <summary>
		/// Created once for the type and shared by every instance; later method lookups resolve
		/// against this Java class name.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc", typeof (SK_XmlDoc));
		public override JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when wrapping an existing Java reference; transfer decides whether the wrapper
		/// takes over the handle.
		/// </summary>
		protected SK_XmlDoc (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative.pointers']/class[@name='SK_XmlDoc']/method[@name='empty' and count(parameter)=0]"
		[global::Android.Runtime.Register ("empty", "()Lcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;", "")]
		public unsafe static global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc Empty ()
		{
			// Method name plus JNI signature; both must match the Java method exactly or the
			// lookup fails.
			const string __id = "empty.()Lcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;";
			try {
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				// TransferLocalRef hands the returned local reference to the wrapper.
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

	}
}
