/*
 * Exposes static methods of the Java class bound by PLUSNative to C#, and each one returns an
 * SK_ResultCode wrapper. Every method takes the same path. It turns each C# string into a Java
 * string local reference, packs all arguments into a stack-allocated JniArgumentValue array in
 * signature order, and calls the Java static method through _members.StaticMethods, keyed by its
 * name and JNI signature. It then wraps the returned reference. The finally blocks delete the
 * string local references and keep the passed wrapper objects alive until the call has returned.
 * Apart from _members, the methods share no state, and this code imposes no order on calling them.
 */
using System;
using Android.Runtime;
using Com.Garravan.Client.Interop.Jni.Plusnative.Pointers;
using Java.Interop;
using Java.Lang;
using Java.Net;
using Java.Nio;
using Java.Security;
using Com.Garravan.Client.Interop.Jni;
using Com.Garravan.Client.Interop.Jni.Plusnative;


namespace Com.Garravan.Client.Interop.Jni.Plusnative
{
    public partial class PLUSNative : Java.Lang.Object
    {
        // Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_FileWriteAllText' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
        [Register ("SK_FileWriteAllText", "(ILjava/lang/String;Ljava/lang/String;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
        public unsafe static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_FileWriteAllText (int p0, string p1, string p2)
        {
            // p1 and p2 are copied into new Java String objects. The handles returned are JNI
            // local references owned by this method, so the finally block below must delete
            // exactly these two.
            IntPtr native_p1 = JNIEnv.NewString (p1);
            IntPtr native_p2 = JNIEnv.NewString (p2);
            // Everything after the conversions runs under try, so the string references are
            // released whether the Java call returns normally or throws.
            try {
                // stackalloc gives three slots that disappear when the method returns, so the
                // array itself needs no cleanup. The slot count must equal the number of
                // parameters in the JNI descriptor, here int, String, String.
                JniArgumentValue* __args = stackalloc JniArgumentValue [3];
                // In every method here, slot i holds parameter p_i. An int goes in directly as a
                // JNI int, while a string goes in as the Java handle made above, never as the C#
                // string itself.
                __args [0] = new JniArgumentValue (p0);
                __args [1] = new JniArgumentValue (native_p1);
                __args [2] = new JniArgumentValue (native_p2);
                // The key is the Java method name, a dot, then its JNI descriptor, and
                // _members.StaticMethods resolves the static method from it. It must match the
                // Register attribute and the Java declaration exactly, or the lookup fails at run
                // time. The part inside the parentheses lists the parameter types, and the part
                // after them is the SK_ResultCode return type.
                var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_FileWriteAllText.(ILjava/lang/String;Ljava/lang/String;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
                // TransferLocalRef hands the returned local reference to the wrapper that
                // GetObject produces, which is why __rm is never deleted here. Deleting it as well
                // would release the same reference twice.
                return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // Deleting these local references drops only this method's hold on the two
                // strings. Java code that stored a string keeps it alive through its own
                // reference.
                JNIEnv.DeleteLocalRef (native_p1);
                JNIEnv.DeleteLocalRef (native_p2);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_HttpConnectionTest' and count(parameter)=6 and parameter[1][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_ApiContext'] and parameter[2][@type='int'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_StringPointer'] and parameter[6][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_IntPointer']]"
        [Register ("SK_HttpConnectionTest", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;Ljava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
        public unsafe static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_HttpConnectionTest (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, string p2, string p3, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_StringPointer p4, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_IntPointer p5)
        {
            // Only the two string parameters need conversion. p0, p4 and p5 are already
            // Java-backed wrappers and go in by their existing handles, and p1 goes in as a plain
            // int.
            IntPtr native_p2 = JNIEnv.NewString (p2);
            IntPtr native_p3 = JNIEnv.NewString (p3);
            try {
                // Six slots, in descriptor order: the SK_ApiContext, the int, two strings, the
                // SK_StringPointer and the SK_IntPointer.
                JniArgumentValue* __args = stackalloc JniArgumentValue [6];
                // A null wrapper becomes IntPtr.Zero, which the Java method receives as null. The
                // cast to Java.Lang.Object only reaches the Handle property and changes nothing
                // about p0.
                __args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
                __args [1] = new JniArgumentValue (p1);
                __args [2] = new JniArgumentValue (native_p2);
                __args [3] = new JniArgumentValue (native_p3);
                // p4 and p5 are passed by handle, not copied. The Java method therefore works on
                // the same objects the caller holds, and whatever it stores in them is visible
                // through these wrappers after the call.
                __args [4] = new JniArgumentValue ((p4 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p4).Handle);
                __args [5] = new JniArgumentValue ((p5 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p5).Handle);
                var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_HttpConnectionTest.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;Ljava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
                return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                JNIEnv.DeleteLocalRef (native_p2);
                JNIEnv.DeleteLocalRef (native_p3);
                // GC.KeepAlive keeps each wrapper reachable until after the call. Without it, the
                // collector could treat p0, p4 or p5 as dead once their Handle was read, and
                // finalize them while Java still uses that reference.
                GC.KeepAlive (p0);
                GC.KeepAlive (p4);
                GC.KeepAlive (p5);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_HttpRequest' and count(parameter)=6 and parameter[1][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_ApiContext'] and parameter[2][@type='int'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_StringPointer'] and parameter[6][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_IntPointer']]"
        [Register ("SK_HttpRequest", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;Ljava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
        public unsafe static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_HttpRequest (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, string p2, string p3, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_StringPointer p4, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_IntPointer p5)
        {
            // Same parameter shape, argument packing and cleanup as SK_HttpConnectionTest. Only
            // the method name in the Register attribute and the lookup key differ, and each must
            // stay in step with its own Java method.
            IntPtr native_p2 = JNIEnv.NewString (p2);
            IntPtr native_p3 = JNIEnv.NewString (p3);
            try {
                // The descriptor pieces SK_ApiContext, I, String, String, SK_StringPointer and
                // SK_IntPointer map one-to-one onto slots 0 to 5 below.
                JniArgumentValue* __args = stackalloc JniArgumentValue [6];
                __args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
                __args [1] = new JniArgumentValue (p1);
                __args [2] = new JniArgumentValue (native_p2);
                __args [3] = new JniArgumentValue (native_p3);
                __args [4] = new JniArgumentValue ((p4 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p4).Handle);
                __args [5] = new JniArgumentValue ((p5 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p5).Handle);
                var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_HttpRequest.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;Ljava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
                return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                JNIEnv.DeleteLocalRef (native_p2);
                JNIEnv.DeleteLocalRef (native_p3);
                // The wrappers kept alive are exactly the reference arguments that are not
                // strings. Strings need no KeepAlive, because their Java copies are owned here and
                // deleted explicitly.
                GC.KeepAlive (p0);
                GC.KeepAlive (p4);
                GC.KeepAlive (p5);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_HttpUrlEncodeString' and count(parameter)=5 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_StringPointer']]"
        [Register ("SK_HttpUrlEncodeString", "(ILjava/lang/String;Ljava/lang/String;Ljava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
        public unsafe static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_HttpUrlEncodeString (int p0, string p1, string p2, string p3, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_StringPointer p4)
        {
            // Three strings are converted, so three local references are created here and three
            // are deleted in the finally block. Adding or removing a string parameter means
            // changing both places.
            IntPtr native_p1 = JNIEnv.NewString (p1);
            IntPtr native_p2 = JNIEnv.NewString (p2);
            IntPtr native_p3 = JNIEnv.NewString (p3);
            try {
                // Five slots, matching the descriptor: an int, three Java Strings, then the
                // SK_StringPointer.
                JniArgumentValue* __args = stackalloc JniArgumentValue [5];
                __args [0] = new JniArgumentValue (p0);
                __args [1] = new JniArgumentValue (native_p1);
                __args [2] = new JniArgumentValue (native_p2);
                __args [3] = new JniArgumentValue (native_p3);
                // p4 is the only wrapper argument, so it alone is kept alive in the finally block.
                __args [4] = new JniArgumentValue ((p4 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p4).Handle);
                var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_HttpUrlEncodeString.(ILjava/lang/String;Ljava/lang/String;Ljava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
                return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // The deletion order does not matter, because each local reference is independent
                // of the others.
                JNIEnv.DeleteLocalRef (native_p1);
                JNIEnv.DeleteLocalRef (native_p2);
                JNIEnv.DeleteLocalRef (native_p3);
                GC.KeepAlive (p4);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_PLUS4_GenerateUserCode1Value' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_IntPointer']]"
        [Register ("SK_PLUS4_GenerateUserCode1Value", "(ILcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
        public unsafe static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_PLUS4_GenerateUserCode1Value (int p0, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_IntPointer p1)
        {
            // No strings are passed, so nothing is created before the call. The try block exists
            // only so that p1 is kept alive even when the Java method throws.
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                // With the descriptor int then SK_IntPointer, slot 0 is the int p0 and slot 1 is
                // the handle of p1, or zero when p1 is null.
                __args [0] = new JniArgumentValue (p0);
                __args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
                var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_PLUS4_GenerateUserCode1Value.(ILcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
                // The result code is the only value this method returns. Any other outcome of the
                // call can reach the caller only through the p1 object, which was passed by
                // handle.
                return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                GC.KeepAlive (p1);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_PLUS4_GenerateUserCode2Value' and count(parameter)=3 and parameter[1][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_ApiContext'] and parameter[2][@type='int'] and parameter[3][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_IntPointer']]"
        [Register ("SK_PLUS4_GenerateUserCode2Value", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
        public unsafe static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_PLUS4_GenerateUserCode2Value (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_IntPointer p2)
        {
            // Unlike SK_PLUS4_GenerateUserCode1Value, this method takes an SK_ApiContext first, so
            // the int and the pointer move to slots 1 and 2.
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [3];
                __args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
                __args [1] = new JniArgumentValue (p1);
                __args [2] = new JniArgumentValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
                var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_PLUS4_GenerateUserCode2Value.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
                return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // Both wrapper arguments, p0 and p2, stay reachable until the Java call has
                // returned or thrown.
                GC.KeepAlive (p0);
                GC.KeepAlive (p2);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_PLUS4_GetLicenseStatusRequest' and count(parameter)=7 and parameter[1][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_ApiContext'] and parameter[2][@type='int'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='int'] and parameter[5][@type='java.lang.String'] and parameter[6][@type='int'] and parameter[7][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_StringPointer']]"
        [Register ("SK_PLUS4_GetLicenseStatusRequest", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;ILjava/lang/String;ILcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
        public unsafe static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_PLUS4_GetLicenseStatusRequest (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, string p2, int p3, string p4, int p5, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_StringPointer p6)
        {
            // Strings sit at p2 and p4 and ints at p1, p3 and p5, so in the argument array string
            // handles and ints alternate. Only p2 and p4 need Java String copies.
            IntPtr native_p2 = JNIEnv.NewString (p2);
            IntPtr native_p4 = JNIEnv.NewString (p4);
            try {
                // Seven slots, traced from the descriptor (SK_ApiContext, I, String, I, String, I,
                // SK_StringPointer): 0 is the context, 1 is p1, 2 is native_p2, 3 is p3, 4 is
                // native_p4, 5 is p5 and 6 is p6.
                JniArgumentValue* __args = stackalloc JniArgumentValue [7];
                __args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
                __args [1] = new JniArgumentValue (p1);
                __args [2] = new JniArgumentValue (native_p2);
                __args [3] = new JniArgumentValue (p3);
                // Slot 4 takes the Java handle native_p4. The C# string p4 itself is never placed
                // in the argument array.
                __args [4] = new JniArgumentValue (native_p4);
                __args [5] = new JniArgumentValue (p5);
                __args [6] = new JniArgumentValue ((p6 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p6).Handle);
                var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_PLUS4_GetLicenseStatusRequest.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;ILjava/lang/String;ILcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
                return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // Two string references are released and two wrappers, p0 and p6, are kept alive,
                // matching the two strings and two object arguments packed above.
                JNIEnv.DeleteLocalRef (native_p2);
                JNIEnv.DeleteLocalRef (native_p4);
                GC.KeepAlive (p0);
                GC.KeepAlive (p6);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_PLUS4_GetLicenseStatusResponse' and count(parameter)=7 and parameter[1][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_ApiContext'] and parameter[2][@type='int'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_IntPointer'] and parameter[5][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_StringPointer'] and parameter[6][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_IntPointer'] and parameter[7][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_StringPointer']]"
        [Register ("SK_PLUS4_GetLicenseStatusResponse", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
        public unsafe static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_PLUS4_GetLicenseStatusResponse (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, string p2, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_IntPointer p3, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_StringPointer p4, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_IntPointer p5, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_StringPointer p6)
        {
            // Only p2 is a string. The other reference arguments are the SK_ApiContext p0 and four
            // pointer wrappers, p3 to p6, all passed by handle.
            IntPtr native_p2 = JNIEnv.NewString (p2);
            try {
                // From the descriptor: context, I, String, SK_IntPointer, SK_StringPointer,
                // SK_IntPointer, SK_StringPointer. That gives seven slots, with int and string
                // pointers alternating in slots 3 to 6.
                JniArgumentValue* __args = stackalloc JniArgumentValue [7];
                __args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
                __args [1] = new JniArgumentValue (p1);
                __args [2] = new JniArgumentValue (native_p2);
                // Slots 3 through 6 each hold a pointer wrapper's handle, or zero. Swapping an
                // SK_IntPointer slot with an SK_StringPointer slot would pass an object whose
                // class does not match the descriptor.
                __args [3] = new JniArgumentValue ((p3 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
                __args [4] = new JniArgumentValue ((p4 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p4).Handle);
                __args [5] = new JniArgumentValue ((p5 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p5).Handle);
                __args [6] = new JniArgumentValue ((p6 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p6).Handle);
                var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_PLUS4_GetLicenseStatusResponse.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
                return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                JNIEnv.DeleteLocalRef (native_p2);
                // One KeepAlive per object parameter, five in all. Dropping one leaves that
                // wrapper open to collection while Java is still using its handle.
                GC.KeepAlive (p0);
                GC.KeepAlive (p3);
                GC.KeepAlive (p4);
                GC.KeepAlive (p5);
                GC.KeepAlive (p6);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_PLUS4_GetRegDataRequest' and count(parameter)=6 and parameter[1][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_ApiContext'] and parameter[2][@type='int'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='int'] and parameter[5][@type='java.lang.String'] and parameter[6][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_StringPointer']]"
        [Register ("SK_PLUS4_GetRegDataRequest", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
        public unsafe static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_PLUS4_GetRegDataRequest (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, string p2, int p3, string p4, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_StringPointer p5)
        {
            // Same layout as SK_PLUS4_GetLicenseStatusRequest without its last int: six
            // parameters, strings at p2 and p4, and the SK_StringPointer moved up to p5.
            IntPtr native_p2 = JNIEnv.NewString (p2);
            IntPtr native_p4 = JNIEnv.NewString (p4);
            try {
                // Six slots, and slot 5 now holds the string pointer's handle rather than an int.
                JniArgumentValue* __args = stackalloc JniArgumentValue [6];
                __args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
                __args [1] = new JniArgumentValue (p1);
                __args [2] = new JniArgumentValue (native_p2);
                __args [3] = new JniArgumentValue (p3);
                __args [4] = new JniArgumentValue (native_p4);
                __args [5] = new JniArgumentValue ((p5 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p5).Handle);
                var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_PLUS4_GetRegDataRequest.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
                return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // Cleanup mirrors the setup: native_p2 and native_p4 are deleted, and the two
                // wrappers p0 and p5 are kept alive.
                JNIEnv.DeleteLocalRef (native_p2);
                JNIEnv.DeleteLocalRef (native_p4);
                GC.KeepAlive (p0);
                GC.KeepAlive (p5);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_PLUS4_GetRegDataResponse' and count(parameter)=13 and parameter[1][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_ApiContext'] and parameter[2][@type='int'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_IntPointer'] and parameter[5][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_StringPointer'] and parameter[6][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_StringPointer'] and parameter[7][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_StringPointer'] and parameter[8][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_StringPointer'] and parameter[9][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_StringPointer'] and parameter[10][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_StringPointer'] and parameter[11][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_StringPointer'] and parameter[12][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_StringPointer'] and parameter[13][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_StringPointer']]"
        [Register ("SK_PLUS4_GetRegDataResponse", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
        public unsafe static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_PLUS4_GetRegDataResponse (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, string p2, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_IntPointer p3, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_StringPointer p4, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_StringPointer p5, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_StringPointer p6, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_StringPointer p7, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_StringPointer p8, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_StringPointer p9, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_StringPointer p10, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_StringPointer p11, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_StringPointer p12)
        {
            // The widest call here has thirteen parameters, and only p2 is a string. p3 is an
            // SK_IntPointer and p4 through p12 are nine SK_StringPointer wrappers.
            IntPtr native_p2 = JNIEnv.NewString (p2);
            try {
                // The slot count of 13 must equal the parameter count in both the Register
                // descriptor and the lookup key below.
                JniArgumentValue* __args = stackalloc JniArgumentValue [13];
                __args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
                __args [1] = new JniArgumentValue (p1);
                __args [2] = new JniArgumentValue (native_p2);
                __args [3] = new JniArgumentValue ((p3 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
                // Slots 4 to 12 hold p4 to p12 in order, so the nine string pointers reach Java in
                // the same sequence as the C# parameters.
                __args [4] = new JniArgumentValue ((p4 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p4).Handle);
                __args [5] = new JniArgumentValue ((p5 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p5).Handle);
                __args [6] = new JniArgumentValue ((p6 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p6).Handle);
                __args [7] = new JniArgumentValue ((p7 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p7).Handle);
                __args [8] = new JniArgumentValue ((p8 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p8).Handle);
                __args [9] = new JniArgumentValue ((p9 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p9).Handle);
                __args [10] = new JniArgumentValue ((p10 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p10).Handle);
                __args [11] = new JniArgumentValue ((p11 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p11).Handle);
                __args [12] = new JniArgumentValue ((p12 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p12).Handle);
                // After the SK_IntPointer, the key lists SK_StringPointer nine times, one for each
                // string pointer slot filled above.
                var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_PLUS4_GetRegDataResponse.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
                return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                JNIEnv.DeleteLocalRef (native_p2);
                // Eleven KeepAlive calls cover p0 and p3 through p12, every non-string reference
                // argument. p1 is an int, and p2's Java copy is deleted instead.
                GC.KeepAlive (p0);
                GC.KeepAlive (p3);
                GC.KeepAlive (p4);
                GC.KeepAlive (p5);
                GC.KeepAlive (p6);
                GC.KeepAlive (p7);
                GC.KeepAlive (p8);
                GC.KeepAlive (p9);
                GC.KeepAlive (p10);
                GC.KeepAlive (p11);
                GC.KeepAlive (p12);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_PLUS4_GetTcDataRequest' and count(parameter)=10 and parameter[1][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_ApiContext'] and parameter[2][@type='int'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='int'] and parameter[5][@type='java.lang.String'] and parameter[6][@type='int'] and parameter[7][@type='int'] and parameter[8][@type='int'] and parameter[9][@type='int'] and parameter[10][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_StringPointer']]"
        [Register ("SK_PLUS4_GetTcDataRequest", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;ILjava/lang/String;IIIILcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
        public unsafe static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_PLUS4_GetTcDataRequest (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, string p2, int p3, string p4, int p5, int p6, int p7, int p8, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_StringPointer p9)
        {
            // Ten parameters: a context, an int, a string, an int, a string, four more ints (p5 to
            // p8) and an SK_StringPointer. Only p2 and p4 are converted.
            IntPtr native_p2 = JNIEnv.NewString (p2);
            IntPtr native_p4 = JNIEnv.NewString (p4);
            try {
                // The descriptor's IIII run corresponds to slots 5 to 8. They hold p5 to p8 as
                // plain JNI ints that need no conversion or cleanup.
                JniArgumentValue* __args = stackalloc JniArgumentValue [10];
                __args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
                __args [1] = new JniArgumentValue (p1);
                __args [2] = new JniArgumentValue (native_p2);
                __args [3] = new JniArgumentValue (p3);
                __args [4] = new JniArgumentValue (native_p4);
                __args [5] = new JniArgumentValue (p5);
                __args [6] = new JniArgumentValue (p6);
                __args [7] = new JniArgumentValue (p7);
                __args [8] = new JniArgumentValue (p8);
                // The SK_StringPointer comes last, at slot 9, after all four trailing ints, as the
                // descriptor requires.
                __args [9] = new JniArgumentValue ((p9 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p9).Handle);
                var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_PLUS4_GetTcDataRequest.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;ILjava/lang/String;IIIILcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
                // The SK_ResultCode wrapper takes over the returned reference. The caller receives
                // it only after the finally block below has run.
                return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                JNIEnv.DeleteLocalRef (native_p2);
                JNIEnv.DeleteLocalRef (native_p4);
                // p0 and p9 are the only wrappers here. The ints p1, p3 and p5 to p8 need nothing
                // after the call.
                GC.KeepAlive (p0);
                GC.KeepAlive (p9);
            }
        }
    }
}
