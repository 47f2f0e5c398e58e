/*
 * Managed static wrappers forward calls to same-named Java static methods through JNI; the Java
 * class is found through the shared _members binding. The XML wrappers all follow one path: each
 * managed string becomes a Java local reference, and all arguments are packed into a stack array
 * in signature order. The Java method is invoked by its "name.signature" key and the returned
 * SK_ResultCode is wrapped. A finally block then releases the string references and keeps the
 * wrapper arguments alive. Setters pass plain values, getters pass a pointer-type wrapper, and
 * Initialize takes no arguments and returns a bool.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Garravan.Client.Interop.Jni.Plusnative {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']"
	public partial class PLUSNative : global::Java.Lang.Object {

		/// <summary>
		/// Every wrapper in this class invokes through this one binding, which resolves the Java
		/// class by its JNI name. It looks methods up by the "name.signature" keys passed to
		/// StaticMethods, so each key must match the Java method exactly or the lookup fails at
		/// call time.
		/// </summary>
		internal new static readonly JniPeerMembers _members = new XAPeerMembers ("com/garravan/client/interop/jni/plusnative/PLUSNative", typeof (PLUSNative));


		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_XmlElementAddNew' and count(parameter)=5 and parameter[1][@type='int'] and parameter[2][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_XmlDoc'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='java.lang.String']]"
		[global::Android.Runtime.Register (
			"SK_XmlElementAddNew",
			"(ILcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;",
			"")]
		public unsafe static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_XmlElementAddNew (int p0, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc p1, string? p2, string? p3, string? p4)
		{
			// Each managed string is copied into a new Java string held as a JNI local reference.
			// The finally block must delete these, because the local reference table is limited
			// and a caller that loops could exhaust it.
			var native_p2 = JNIEnv.NewString (p2);
			var native_p3 = JNIEnv.NewString (p3);
			var native_p4 = JNIEnv.NewString (p4);
			// The strings are created before the try, so the finally releases them even when the
			// Java call throws.
			try {
				// The slot count must equal the parameter count in the JNI signature (int,
				// SK_XmlDoc and three Strings gives 5), and each slot's index must follow that
				// same order.
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (p0);
				// A null document wrapper becomes a zero handle, which JNI passes to the Java
				// method as a null reference; no check is made on the managed side.
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				__args [2] = new JniArgumentValue (native_p2);
				__args [3] = new JniArgumentValue (native_p3);
				__args [4] = new JniArgumentValue (native_p4);
				// The key joins the Java name and its full JNI signature with a dot. If the
				// parameters change, this key, the Register attribute and the argument array must
				// all change together.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_XmlElementAddNew.(ILcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				// TransferLocalRef hands the returned local reference to the wrapper, which then
				// owns and releases it. The trailing ! only silences the nullable warning and does
				// not check for a null Java result.
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// All three string references are released here whether the call returned or
				// threw.
				JNIEnv.DeleteLocalRef (native_p2);
				JNIEnv.DeleteLocalRef (native_p3);
				JNIEnv.DeleteLocalRef (native_p4);
				// The document wrapper must stay reachable until the Java call has finished.
				// Without this call the collector could finalize it after its Handle was read,
				// leaving the Java side with a released reference.
				global::System.GC.KeepAlive (p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_XmlNodeGetDocument' and count(parameter)=4 and parameter[1][@type='int'] and parameter[2][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_XmlDoc'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_XmlDoc']]"
		[global::Android.Runtime.Register (
			"SK_XmlNodeGetDocument",
			"(ILcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Ljava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;",
			"")]
		public unsafe static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_XmlNodeGetDocument (int p0, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc p1, string? p2, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc p3)
		{
			// Only p2 is a managed string; p1 and p3 are already Java objects, so they are passed
			// by handle and need no local reference of their own.
			var native_p2 = JNIEnv.NewString (p2);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				__args [2] = new JniArgumentValue (native_p2);
				// Both documents are passed as references to the caller's own Java objects.
				// Whatever the Java method does to either object is seen through the same wrappers
				// after the call.
				__args [3] = new JniArgumentValue ((p3 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_XmlNodeGetDocument.(ILcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Ljava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// Only the string created above is deleted; the handles of p1 and p3 belong to
				// their wrappers and must not be freed here.
				JNIEnv.DeleteLocalRef (native_p2);
				global::System.GC.KeepAlive (p1);
				// p3 is kept alive as well as p1 because both Handles were read into the argument
				// array before the call.
				global::System.GC.KeepAlive (p3);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_XmlNodeGetValueDateTimeString' and count(parameter)=4 and parameter[1][@type='int'] and parameter[2][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_XmlDoc'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_StringPointer']]"
		[global::Android.Runtime.Register (
			"SK_XmlNodeGetValueDateTimeString",
			"(ILcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Ljava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;",
			"")]
		public unsafe static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_XmlNodeGetValueDateTimeString (int p0, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc p1, string? p2, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_StringPointer p3)
		{
			// The getters share this shape: a document, a node path string and a pointer-type
			// wrapper in the last slot.
			var native_p2 = JNIEnv.NewString (p2);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				__args [2] = new JniArgumentValue (native_p2);
				// The method returns only a result code, and p3 is passed as a reference to the
				// caller's SK_StringPointer object. Anything the Java method stores is therefore
				// reached through that same object, not through the return value.
				__args [3] = new JniArgumentValue ((p3 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_XmlNodeGetValueDateTimeString.(ILcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Ljava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_p2);
				global::System.GC.KeepAlive (p1);
				// A null p3 reaches Java as null, and KeepAlive on a null reference does nothing.
				global::System.GC.KeepAlive (p3);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_XmlNodeGetValueDouble' and count(parameter)=4 and parameter[1][@type='int'] and parameter[2][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_XmlDoc'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_DoublePointer']]"
		[global::Android.Runtime.Register (
			"SK_XmlNodeGetValueDouble",
			"(ILcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Ljava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_DoublePointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;",
			"")]
		public unsafe static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_XmlNodeGetValueDouble (int p0, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc p1, string? p2, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_DoublePointer p3)
		{
			// Same path as the other getters, with an SK_DoublePointer wrapper in the last slot;
			// the signature reflects this in its final parameter type.
			var native_p2 = JNIEnv.NewString (p2);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				__args [2] = new JniArgumentValue (native_p2);
				// The double wrapper goes by reference, so the caller must keep using the same
				// object to observe any change made on the Java side.
				__args [3] = new JniArgumentValue ((p3 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_XmlNodeGetValueDouble.(ILcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Ljava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_DoublePointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_p2);
				global::System.GC.KeepAlive (p1);
				global::System.GC.KeepAlive (p3);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_XmlNodeGetValueInt' and count(parameter)=4 and parameter[1][@type='int'] and parameter[2][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_XmlDoc'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_IntPointer']]"
		[global::Android.Runtime.Register (
			"SK_XmlNodeGetValueInt",
			"(ILcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Ljava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;",
			"")]
		public unsafe static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_XmlNodeGetValueInt (int p0, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc p1, string? p2, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_IntPointer p3)
		{
			// Same path as the other getters, with an SK_IntPointer wrapper in the last slot.
			var native_p2 = JNIEnv.NewString (p2);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				__args [2] = new JniArgumentValue (native_p2);
				// The int pointer wrapper goes by handle, and a null wrapper becomes a null Java
				// reference.
				__args [3] = new JniArgumentValue ((p3 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_XmlNodeGetValueInt.(ILcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Ljava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_p2);
				global::System.GC.KeepAlive (p1);
				global::System.GC.KeepAlive (p3);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_XmlNodeGetValueString' and count(parameter)=5 and parameter[1][@type='int'] and parameter[2][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_XmlDoc'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='boolean'] and parameter[5][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_StringPointer']]"
		[global::Android.Runtime.Register (
			"SK_XmlNodeGetValueString",
			"(ILcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Ljava/lang/String;ZLcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;",
			"")]
		public unsafe static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_XmlNodeGetValueString (int p0, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc p1, string? p2, bool p3, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_StringPointer p4)
		{
			// This getter is the only one with an extra flag, so its array has 5 slots instead of
			// 4.
			var native_p2 = JNIEnv.NewString (p2);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				__args [2] = new JniArgumentValue (native_p2);
				// The bool goes as a JNI boolean, matching the Z in the signature between the
				// String and the pointer type.
				__args [3] = new JniArgumentValue (p3);
				// The pointer wrapper sits in the fifth slot here, so the KeepAlive below targets
				// p4 rather than p3.
				__args [4] = new JniArgumentValue ((p4 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p4).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_XmlNodeGetValueString.(ILcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Ljava/lang/String;ZLcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_p2);
				global::System.GC.KeepAlive (p1);
				global::System.GC.KeepAlive (p4);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_XmlNodeSetDocument' and count(parameter)=4 and parameter[1][@type='int'] and parameter[2][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_XmlDoc'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_XmlDoc']]"
		[global::Android.Runtime.Register (
			"SK_XmlNodeSetDocument",
			"(ILcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Ljava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;",
			"")]
		public unsafe static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_XmlNodeSetDocument (int p0, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc p1, string? p2, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc p3)
		{
			// Same argument layout as SK_XmlNodeGetDocument, with a second SK_XmlDoc passed by
			// handle after the path string.
			var native_p2 = JNIEnv.NewString (p2);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				__args [2] = new JniArgumentValue (native_p2);
				__args [3] = new JniArgumentValue ((p3 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
				// The signature differs from the getter's only in the method name, so the name in
				// this key is what tells the two apart.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_XmlNodeSetDocument.(ILcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Ljava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_p2);
				global::System.GC.KeepAlive (p1);
				global::System.GC.KeepAlive (p3);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_XmlNodeSetValueDateTimeString' and count(parameter)=4 and parameter[1][@type='int'] and parameter[2][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_XmlDoc'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String']]"
		[global::Android.Runtime.Register (
			"SK_XmlNodeSetValueDateTimeString",
			"(ILcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Ljava/lang/String;Ljava/lang/String;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;",
			"")]
		public unsafe static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_XmlNodeSetValueDateTimeString (int p0, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc p1, string? p2, string? p3)
		{
			// Both the path and the value are managed strings here, so two local references are
			// created and two must be freed.
			var native_p2 = JNIEnv.NewString (p2);
			var native_p3 = JNIEnv.NewString (p3);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				__args [2] = new JniArgumentValue (native_p2);
				// The date-time value goes as a plain Java String, so the managed side applies no
				// format check and any parsing or rejection happens past this call.
				__args [3] = new JniArgumentValue (native_p3);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_XmlNodeSetValueDateTimeString.(ILcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Ljava/lang/String;Ljava/lang/String;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// Both string references are deleted; no other argument holds a local reference
				// that this method created.
				JNIEnv.DeleteLocalRef (native_p2);
				JNIEnv.DeleteLocalRef (native_p3);
				global::System.GC.KeepAlive (p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_XmlNodeSetValueDouble' and count(parameter)=4 and parameter[1][@type='int'] and parameter[2][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_XmlDoc'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='double']]"
		[global::Android.Runtime.Register (
			"SK_XmlNodeSetValueDouble",
			"(ILcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Ljava/lang/String;D)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;",
			"")]
		public unsafe static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_XmlNodeSetValueDouble (int p0, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc p1, string? p2, double p3)
		{
			// Numeric setters create only the path string; the value itself goes by value, with no
			// local reference.
			var native_p2 = JNIEnv.NewString (p2);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				__args [2] = new JniArgumentValue (native_p2);
				// The double goes as a JNI double, matching the D in the signature.
				__args [3] = new JniArgumentValue (p3);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_XmlNodeSetValueDouble.(ILcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Ljava/lang/String;D)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_p2);
				global::System.GC.KeepAlive (p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_XmlNodeSetValueInt' and count(parameter)=4 and parameter[1][@type='int'] and parameter[2][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_XmlDoc'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='int']]"
		[global::Android.Runtime.Register (
			"SK_XmlNodeSetValueInt",
			"(ILcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Ljava/lang/String;I)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;",
			"")]
		public unsafe static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_XmlNodeSetValueInt (int p0, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc p1, string? p2, int p3)
		{
			// Same path as the double setter, with an int value instead.
			var native_p2 = JNIEnv.NewString (p2);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				__args [2] = new JniArgumentValue (native_p2);
				__args [3] = new JniArgumentValue (p3);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_XmlNodeSetValueInt.(ILcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Ljava/lang/String;I)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_p2);
				global::System.GC.KeepAlive (p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_XmlNodeSetValueString' and count(parameter)=4 and parameter[1][@type='int'] and parameter[2][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_XmlDoc'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String']]"
		[global::Android.Runtime.Register (
			"SK_XmlNodeSetValueString",
			"(ILcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Ljava/lang/String;Ljava/lang/String;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;",
			"")]
		public unsafe static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_XmlNodeSetValueString (int p0, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc p1, string? p2, string? p3)
		{
			// Same layout as the date-time setter, with two managed strings turned into two local
			// references.
			var native_p2 = JNIEnv.NewString (p2);
			var native_p3 = JNIEnv.NewString (p3);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				__args [2] = new JniArgumentValue (native_p2);
				// The value slot holds the Java string made from p3; a change to this signature
				// must also update the key below.
				__args [3] = new JniArgumentValue (native_p3);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_XmlNodeSetValueString.(ILcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Ljava/lang/String;Ljava/lang/String;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_p2);
				// Both strings are released before KeepAlive, and the order among these calls does
				// not matter because none depends on another.
				JNIEnv.DeleteLocalRef (native_p3);
				global::System.GC.KeepAlive (p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='initialize' and count(parameter)=0]"
		[global::Android.Runtime.Register ("initialize", "()Z", "")]
		public unsafe static bool Initialize ()
		{
			// The try with an empty finally holds no cleanup, because there are no arguments and
			// no references to free.
			try {
				// Passing null as the argument pointer fits a signature with no parameters. The
				// boolean comes back as a plain value, so there is no reference to wrap or
				// release.
				var __rm = _members.StaticMethods.InvokeBooleanMethod ("initialize.()Z", null);
				return __rm;
			} finally {
			}
		}
	}
}
