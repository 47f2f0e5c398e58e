/*
 * Forwards static C# calls to same-named static Java methods on the Java PLUSNative class through
 * JNI, one wrapper per Java method; the wrappers differ only in the target method and in their
 * argument lists. Each wrapper follows one path. It turns any string arguments into Java local
 * references, packs every argument into a stack-allocated JniArgumentValue array in declaration
 * order, and invokes the static method through the shared _members accessor using a
 * name-plus-signature key. It then wraps the returned Java object as SK_ResultCode. A finally
 * block releases the string references the wrapper made and keeps the passed wrapper objects
 * reachable until the call ends. No wrapper inspects the result code, so callers must check it
 * themselves.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Garravan.Client.Interop.Jni.Plusnative {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']"
	public partial class PLUSNative : global::Java.Lang.Object {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_SOLO_NetworkSessionCheckinGetRequest' and count(parameter)=5 and parameter[1][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_ApiContext'] and parameter[2][@type='int'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_XmlDoc'] and parameter[5][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_StringPointer']]"
		[Register ("SK_SOLO_NetworkSessionCheckinGetRequest", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_SOLO_NetworkSessionCheckinGetRequest (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, string p2, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc p3, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_StringPointer p4)
		{
			// Converts p2 into a Java string local reference before the try, so the finally block
			// only ever deletes a reference that was actually created; this wrapper owns that
			// reference and must release it.
			IntPtr native_p2 = JNIEnv.NewString (p2);
			try {
				// Five slots, one per parameter of the JNI signature (SK_ApiContext object, I,
				// String, SK_XmlDoc object, SK_StringPointer object). stackalloc keeps the array
				// off the managed heap and it disappears when the method returns, so it must never
				// be stored beyond the call.
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				// A null wrapper becomes IntPtr.Zero, which Java receives as null. Otherwise the
				// wrapper's JNI handle is passed, so Java works on the very object the caller
				// holds, and anything it changes on that object is visible through the wrapper
				// afterwards.
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : p0.Handle);
				__args [1] = new JniArgumentValue (p1);
				// Slot order must match the signature exactly; swapping slots 1 and 2 would hand
				// Java an int where it expects a string reference.
				__args [2] = new JniArgumentValue (native_p2);
				__args [3] = new JniArgumentValue (p3 == null ? IntPtr.Zero : p3.Handle);
				__args [4] = new JniArgumentValue (p4 == null ? IntPtr.Zero : p4.Handle);
				// The lookup key is the Java method name, a dot, then its JNI signature; it must
				// stay identical to the signature in the Register attribute, or the static method
				// cannot be resolved at run time.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_SOLO_NetworkSessionCheckinGetRequest.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				// TransferLocalRef gives the SK_ResultCode wrapper ownership of the returned local
				// reference, so it is not deleted here. The value is returned without being
				// examined, leaving success or failure to the caller.
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Runs on both the return path and the exception path. It releases the string
				// reference created at the top, so repeated calls on one thread don't pile up
				// local references.
				JNIEnv.DeleteLocalRef (native_p2);
				// After p0.Handle has been read, nothing else in the method touches p0. Without
				// these calls, the garbage collector could finalize a wrapper and release its
				// handle while Java is still using it.
				GC.KeepAlive (p0);
				GC.KeepAlive (p3);
				GC.KeepAlive (p4);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_SOLO_NetworkSessionCheckoutGetRequest' and count(parameter)=7 and parameter[1][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_ApiContext'] and parameter[2][@type='int'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='double'] and parameter[6][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_XmlDoc'] and parameter[7][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_StringPointer']]"
		[Register ("SK_SOLO_NetworkSessionCheckoutGetRequest", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;Ljava/lang/String;DLcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_SOLO_NetworkSessionCheckoutGetRequest (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, string p2, string p3, double p4, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc p5, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_StringPointer p6)
		{
			// Two string arguments, each converted to its own local reference before the try; both
			// are released in the finally block in the same order they were made.
			IntPtr native_p2 = JNIEnv.NewString (p2);
			IntPtr native_p3 = JNIEnv.NewString (p3);
			try {
				// Seven slots for the signature (SK_ApiContext object, I, String, String, D,
				// SK_XmlDoc object, SK_StringPointer object). The double therefore sits in slot 4,
				// between the two strings and the two trailing object handles.
				JniArgumentValue* __args = stackalloc JniArgumentValue [7];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : p0.Handle);
				__args [1] = new JniArgumentValue (p1);
				__args [2] = new JniArgumentValue (native_p2);
				__args [3] = new JniArgumentValue (native_p3);
				// p4 matches the D in the signature; it is passed as a jdouble, so no conversion
				// or rounding happens here.
				__args [4] = new JniArgumentValue (p4);
				__args [5] = new JniArgumentValue (p5 == null ? IntPtr.Zero : p5.Handle);
				__args [6] = new JniArgumentValue (p6 == null ? IntPtr.Zero : p6.Handle);
				// Same name-dot-signature key scheme as the other wrappers. The D inside the key
				// is what sets this parameter list apart from the poll wrapper, which otherwise
				// has the same shape.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_SOLO_NetworkSessionCheckoutGetRequest.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;Ljava/lang/String;DLcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				// From here the result wrapper owns the returned reference; deleting __rm's handle
				// by hand as well would release it twice.
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Both strings are deleted even when the Java call throws, because the finally
				// covers the whole invocation.
				JNIEnv.DeleteLocalRef (native_p2);
				JNIEnv.DeleteLocalRef (native_p3);
				// Only p0, p5 and p6 need keeping alive. p1 and p4 are value types, and the
				// strings went across as separate local references rather than through wrappers.
				GC.KeepAlive (p0);
				GC.KeepAlive (p5);
				GC.KeepAlive (p6);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_SOLO_NetworkSessionCloseGetRequest' and count(parameter)=5 and parameter[1][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_ApiContext'] and parameter[2][@type='int'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_XmlDoc'] and parameter[5][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_StringPointer']]"
		[Register ("SK_SOLO_NetworkSessionCloseGetRequest", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_SOLO_NetworkSessionCloseGetRequest (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, string p2, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc p3, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_StringPointer p4)
		{
			// Same argument shape as the checkin wrapper: a single string, p2, in third position.
			IntPtr native_p2 = JNIEnv.NewString (p2);
			try {
				// Five slots in the order context, int, string, SK_XmlDoc, SK_StringPointer; only
				// the Java method name differs from the checkin wrapper, so the two must be kept
				// in step if either signature changes.
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : p0.Handle);
				__args [1] = new JniArgumentValue (p1);
				__args [2] = new JniArgumentValue (native_p2);
				__args [3] = new JniArgumentValue (p3 == null ? IntPtr.Zero : p3.Handle);
				__args [4] = new JniArgumentValue (p4 == null ? IntPtr.Zero : p4.Handle);
				// Key and Register signature must agree character for character, including the
				// package path of each pointer type.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_SOLO_NetworkSessionCloseGetRequest.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				// Ownership of the returned reference passes to the wrapper; the caller decides
				// what a given result code means.
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Deletes the one string reference this wrapper made, then keeps the three object
				// arguments alive past the Java call.
				JNIEnv.DeleteLocalRef (native_p2);
				GC.KeepAlive (p0);
				GC.KeepAlive (p3);
				GC.KeepAlive (p4);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_SOLO_NetworkSessionOpenGetRequest' and count(parameter)=6 and parameter[1][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_ApiContext'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_XmlDoc'] and parameter[6][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_StringPointer']]"
		[Register ("SK_SOLO_NetworkSessionOpenGetRequest", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;IILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_SOLO_NetworkSessionOpenGetRequest (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, int p2, string p3, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc p4, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_StringPointer p5)
		{
			// Here the string is the fourth parameter p3, because two ints, p1 and p2, come before
			// it; the local name follows the parameter index, not the slot index.
			IntPtr native_p3 = JNIEnv.NewString (p3);
			try {
				// Six slots for the signature (SK_ApiContext object, I, I, String, SK_XmlDoc
				// object, SK_StringPointer object).
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : p0.Handle);
				__args [1] = new JniArgumentValue (p1);
				__args [2] = new JniArgumentValue (p2);
				__args [3] = new JniArgumentValue (native_p3);
				__args [4] = new JniArgumentValue (p4 == null ? IntPtr.Zero : p4.Handle);
				__args [5] = new JniArgumentValue (p5 == null ? IntPtr.Zero : p5.Handle);
				// The II pair in this key is what distinguishes it from the close and checkin
				// keys.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_SOLO_NetworkSessionOpenGetRequest.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;IILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Releases native_p3, the only local reference created in this wrapper, before the
				// keep-alive calls.
				JNIEnv.DeleteLocalRef (native_p3);
				GC.KeepAlive (p0);
				GC.KeepAlive (p4);
				GC.KeepAlive (p5);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_SOLO_NetworkSessionPollGetRequest' and count(parameter)=6 and parameter[1][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_ApiContext'] and parameter[2][@type='int'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_XmlDoc'] and parameter[6][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_StringPointer']]"
		[Register ("SK_SOLO_NetworkSessionPollGetRequest", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;Ljava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_SOLO_NetworkSessionPollGetRequest (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, string p2, string p3, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc p4, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_StringPointer p5)
		{
			// Two string arguments, p2 and p3, in third and fourth position.
			IntPtr native_p2 = JNIEnv.NewString (p2);
			IntPtr native_p3 = JNIEnv.NewString (p3);
			try {
				// Six slots: object, int, string, string, object, object. This is the checkout
				// wrapper's shape without its double.
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : p0.Handle);
				__args [1] = new JniArgumentValue (p1);
				__args [2] = new JniArgumentValue (native_p2);
				// native_p3 fills slot 3, right after native_p2; the two strings share a type, so
				// their order is fixed only by the signature.
				__args [3] = new JniArgumentValue (native_p3);
				__args [4] = new JniArgumentValue (p4 == null ? IntPtr.Zero : p4.Handle);
				__args [5] = new JniArgumentValue (p5 == null ? IntPtr.Zero : p5.Handle);
				// Invokes the static Java method; an exception raised there still passes through
				// the finally block below.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_SOLO_NetworkSessionPollGetRequest.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;Ljava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Both string references are released here on every exit path.
				JNIEnv.DeleteLocalRef (native_p2);
				JNIEnv.DeleteLocalRef (native_p3);
				GC.KeepAlive (p0);
				GC.KeepAlive (p4);
				GC.KeepAlive (p5);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_SessionCodeGenerate' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_StringPointer']]"
		[Register ("SK_SessionCodeGenerate", "(ILcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_SessionCodeGenerate (int p0, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_StringPointer p1)
		{
			// There are no string arguments, so nothing is created before the try, and the finally
			// only has to keep p1 alive.
			try {
				// Two slots, the int p0 and the SK_StringPointer handle, per the signature (I,
				// SK_StringPointer object).
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (p0);
				// A null p1 is sent as IntPtr.Zero; otherwise Java receives the caller's own
				// object through its handle.
				__args [1] = new JniArgumentValue (p1 == null ? IntPtr.Zero : p1.Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_SessionCodeGenerate.(ILcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				// Returns the SK_ResultCode as-is; any value Java places in the p1 object must be
				// read from that object, not from this return value.
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_SystemRemoteSessionDetect' and count(parameter)=3 and parameter[1][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_ApiContext'] and parameter[2][@type='int'] and parameter[3][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_IntPointer']]"
		[Register ("SK_SystemRemoteSessionDetect", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_SystemRemoteSessionDetect (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_IntPointer p2)
		{
			// No strings to convert, so the try starts immediately.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : p0.Handle);
				__args [1] = new JniArgumentValue (p1);
				// The SK_IntPointer goes across by handle, so Java acts on the caller's object
				// rather than on a copy of any value it holds.
				__args [2] = new JniArgumentValue (p2 == null ? IntPtr.Zero : p2.Handle);
				// The key repeats the Register signature (SK_ApiContext object, I, SK_IntPointer
				// object).
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_SystemRemoteSessionDetect.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// p1 is an int and needs no keep-alive; only the two wrapper arguments do.
				GC.KeepAlive (p0);
				GC.KeepAlive (p2);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_SystemVirtualMachineDetect' and count(parameter)=3 and parameter[1][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_ApiContext'] and parameter[2][@type='int'] and parameter[3][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_IntPointer']]"
		[Register ("SK_SystemVirtualMachineDetect", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_SystemVirtualMachineDetect (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_IntPointer p2)
		{
			// Same parameter shape as the remote-session wrapper; keep the two in step if either
			// parameter list changes.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : p0.Handle);
				__args [1] = new JniArgumentValue (p1);
				__args [2] = new JniArgumentValue (p2 == null ? IntPtr.Zero : p2.Handle);
				// Only the method name in this key differs from the previous wrapper's key.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_SystemVirtualMachineDetect.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Holds p0 and p2 reachable until the Java call has returned.
				GC.KeepAlive (p0);
				GC.KeepAlive (p2);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_XmlDocumentCreateFromString' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_XmlDoc']]"
		[Register ("SK_XmlDocumentCreateFromString", "(ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_XmlDocumentCreateFromString (int p0, string p1, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc p2)
		{
			// p1 is the second parameter and the only string here; it becomes the local reference
			// native_p1.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				// Three slots: the int p0, the string reference, then the SK_XmlDoc handle.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (p2 == null ? IntPtr.Zero : p2.Handle);
				// Key built from the name and the signature (I, String, SK_XmlDoc object).
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_XmlDocumentCreateFromString.(ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Releases the string reference; p2 is kept alive because Java used its handle
				// during the call.
				JNIEnv.DeleteLocalRef (native_p1);
				GC.KeepAlive (p2);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_XmlDocumentDecryptRsa' and count(parameter)=5 and parameter[1][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_ApiContext'] and parameter[2][@type='int'] and parameter[3][@type='boolean'] and parameter[4][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_XmlDoc'] and parameter[5][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_XmlDoc']]"
		[Register ("SK_XmlDocumentDecryptRsa", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;IZLcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_XmlDocumentDecryptRsa (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, bool p2, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc p3, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc p4)
		{
			// Two SK_XmlDoc arguments and a bool, with no strings, so nothing needs deleting
			// afterwards.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : p0.Handle);
				__args [1] = new JniArgumentValue (p1);
				// The bool p2 matches the Z in the signature and is passed as a jboolean.
				__args [2] = new JniArgumentValue (p2);
				// p3 and p4 share the type SK_XmlDoc, so swapping them still compiles and matches
				// the signature; only their positions tell Java which is which.
				__args [3] = new JniArgumentValue (p3 == null ? IntPtr.Zero : p3.Handle);
				__args [4] = new JniArgumentValue (p4 == null ? IntPtr.Zero : p4.Handle);
				// The IZ sequence in the key marks the int followed by the boolean.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_XmlDocumentDecryptRsa.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;IZLcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// All three object arguments are kept alive, since each handle was read before the
				// Java call.
				GC.KeepAlive (p0);
				GC.KeepAlive (p3);
				GC.KeepAlive (p4);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_XmlDocumentDispose' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_XmlDoc']]"
		[Register ("SK_XmlDocumentDispose", "(ILcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_XmlDocumentDispose (int p0, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc p1)
		{
			// Only an int and one SK_XmlDoc are passed.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (p0);
				// A null p1 becomes IntPtr.Zero, which Java receives as null.
				__args [1] = new JniArgumentValue (p1 == null ? IntPtr.Zero : p1.Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_XmlDocumentDispose.(ILcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				// The result is returned unchecked, as in every other wrapper.
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// p1 stays reachable until the call ends, even though it is the object the Java
				// method acts on.
				GC.KeepAlive (p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_XmlDocumentEncryptRsa' and count(parameter)=5 and parameter[1][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_ApiContext'] and parameter[2][@type='int'] and parameter[3][@type='boolean'] and parameter[4][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_XmlDoc'] and parameter[5][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_XmlDoc']]"
		[Register ("SK_XmlDocumentEncryptRsa", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;IZLcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_XmlDocumentEncryptRsa (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, bool p2, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc p3, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc p4)
		{
			// Same shape and slot order as the decrypt wrapper; only the target method name
			// differs.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : p0.Handle);
				__args [1] = new JniArgumentValue (p1);
				__args [2] = new JniArgumentValue (p2);
				// The first SK_XmlDoc goes in slot 3 and the second in slot 4, in declaration
				// order.
				__args [3] = new JniArgumentValue (p3 == null ? IntPtr.Zero : p3.Handle);
				__args [4] = new JniArgumentValue (p4 == null ? IntPtr.Zero : p4.Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_XmlDocumentEncryptRsa.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;IZLcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the context and both document wrappers alive across the call.
				GC.KeepAlive (p0);
				GC.KeepAlive (p3);
				GC.KeepAlive (p4);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_XmlDocumentGetDocumentString' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_XmlDoc'] and parameter[3][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_StringPointer']]"
		[Register ("SK_XmlDocumentGetDocumentString", "(ILcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_XmlDocumentGetDocumentString (int p0, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc p1, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_StringPointer p2)
		{
			// Takes two wrapper arguments and an int, with no string to convert.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (p0);
				// The SK_XmlDoc handle sits in slot 1 and the SK_StringPointer handle in slot 2.
				__args [1] = new JniArgumentValue (p1 == null ? IntPtr.Zero : p1.Handle);
				__args [2] = new JniArgumentValue (p2 == null ? IntPtr.Zero : p2.Handle);
				// Key matches the signature (I, SK_XmlDoc object, SK_StringPointer object).
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_XmlDocumentGetDocumentString.(ILcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// p0 is an int, so only the two wrapper arguments need keeping alive.
				GC.KeepAlive (p1);
				GC.KeepAlive (p2);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_XmlDocumentLoadFile' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_XmlDoc']]"
		[Register ("SK_XmlDocumentLoadFile", "(ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_XmlDocumentLoadFile (int p0, string p1, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc p2)
		{
			// p1 is converted into a Java string local reference before the try and released in
			// the finally block.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				// Three slots with the same shape as the create-from-string wrapper: int, string,
				// SK_XmlDoc.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (p2 == null ? IntPtr.Zero : p2.Handle);
				// The key differs from the create-from-string key only in the method name.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_XmlDocumentLoadFile.(ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Releases native_p1 and keeps p2 reachable until the Java call has finished.
				JNIEnv.DeleteLocalRef (native_p1);
				GC.KeepAlive (p2);
			}
		}
	}
}
