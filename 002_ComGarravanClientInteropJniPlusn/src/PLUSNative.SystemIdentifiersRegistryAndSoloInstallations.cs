/*
 * Makes static Java methods of the bound PLUSNative class callable from C# on Android, and every
 * wrapper here follows the same JNI marshaling path. Each wrapper first turns its C# strings into
 * Java string local references. It then packs every argument into a stack-allocated JNI argument
 * array, in the exact order of the method's JNI signature, and calls the static Java method
 * through the class's shared _members accessor using a "name.signature" id. The returned Java
 * object is wrapped as an SK_ResultCode that takes over the returned local reference. In the
 * finally blocks, the string references are deleted and the managed wrappers are kept alive until
 * the call is over, whether it returned or threw.
 */
using System;

namespace Com.Garravan.Client.Interop.Jni.Plusnative {
	public partial class PLUSNative : global::Java.Lang.Object {
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_PLUS_SystemIdentifierAlgorithmAddCurrentIdentifiers' and count(parameter)=5 and parameter[1][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_ApiContext'] and parameter[2][@type='int'] and parameter[3][@type='com.garravan.client.interop.jni.plusnative.SK_SystemIdentifierAlgorithm'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_IntPointer']]"
		[global::Android.Runtime.Register ("SK_PLUS_SystemIdentifierAlgorithmAddCurrentIdentifiers", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILcom/garravan/client/interop/jni/plusnative/SK_SystemIdentifierAlgorithm;Ljava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_PLUS_SystemIdentifierAlgorithmAddCurrentIdentifiers (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_SystemIdentifierAlgorithm p2, string p3, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_IntPointer p4)
		{
			// The Java string is created before the try block, so the finally block only deletes a
			// reference that was actually made. It is a JNI local reference, tied to the current
			// thread until it is deleted.
			var native_p3 = global::Android.Runtime.JNIEnv.NewString (p3);
			try {
				// The id is the Java method name and its JNI signature joined by a dot, and
				// _members uses it to find the static method. A change to any parameter type must
				// be made in this string, the Register attribute and the argument array together,
				// or the lookup will not match the Java method.
				const string __id = "SK_PLUS_SystemIdentifierAlgorithmAddCurrentIdentifiers.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILcom/garravan/client/interop/jni/plusnative/SK_SystemIdentifierAlgorithm;Ljava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;";
				// There is one slot for each of the five Java parameters. The block is on the
				// stack, so it needs no managed allocation or pinning, and it is valid only while
				// this method runs.
				Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue [5];
				// A null wrapper is sent as IntPtr.Zero, which Java sees as null. Otherwise the
				// wrapper's raw JNI handle is passed, which is why p0 is kept alive in the finally
				// block.
				__args [0] = new Java.Interop.JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// The int is passed by value and matches the 'I' in the second position of the
				// signature.
				__args [1] = new Java.Interop.JniArgumentValue (p1);
				__args [2] = new Java.Interop.JniArgumentValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
				// This slot takes the Java local reference made above, not the C# string, so it
				// matches the java.lang.String parameter.
				__args [3] = new Java.Interop.JniArgumentValue (native_p3);
				__args [4] = new Java.Interop.JniArgumentValue ((p4 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p4).Handle);
				// InvokeObjectMethod is used because the Java return type is an object
				// (SK_ResultCode), not a primitive, and __r carries a local reference to that
				// result.
				var __r = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// TransferLocalRef hands the returned local reference to the new wrapper, so __r
				// needs no DeleteLocalRef of its own.
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				// This runs even when the Java call throws, so local references do not pile up in
				// the thread's local reference table when the wrapper is called repeatedly.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p3);
				// Calling KeepAlive after the call keeps each wrapper reachable up to this point.
				// Without it, the garbage collector could finalize a wrapper and release its
				// handle while Java is still using the raw handle copied into __args. The int p1
				// needs no such call.
				GC.KeepAlive (p0);
				GC.KeepAlive (p2);
				GC.KeepAlive (p4);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_PLUS_SystemIdentifierCompare' and count(parameter)=5 and parameter[1][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_ApiContext'] and parameter[2][@type='int'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_IntPointer'] and parameter[5][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_IntPointer']]"
		[global::Android.Runtime.Register ("SK_PLUS_SystemIdentifierCompare", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_PLUS_SystemIdentifierCompare (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, string p2, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_IntPointer p3, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_IntPointer p4)
		{
			// This is the same pattern as the method above, but the string sits at index 2, and
			// its local reference is released in the finally block whatever the outcome.
			var native_p2 = global::Android.Runtime.JNIEnv.NewString (p2);
			try {
				// The parameter list here differs from the previous method only in where the
				// string sits and in having two SK_IntPointer parameters instead of an algorithm
				// object and one pointer. This id must spell out that exact list.
				const string __id = "SK_PLUS_SystemIdentifierCompare.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;";
				Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue [5];
				__args [0] = new Java.Interop.JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new Java.Interop.JniArgumentValue (p1);
				__args [2] = new Java.Interop.JniArgumentValue (native_p2);
				// The last two slots carry the handles of two separate SK_IntPointer wrappers, and
				// a null for either becomes a Java null in its own position.
				__args [3] = new Java.Interop.JniArgumentValue ((p3 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
				__args [4] = new Java.Interop.JniArgumentValue ((p4 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p4).Handle);
				// The Java method is static, so no instance handle is involved, only the class
				// members and the argument block.
				var __r = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// The result wrapper owns the returned reference from here on.
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p2);
				// Only the three wrapper objects need KeepAlive. The int goes by value, and the
				// string travels as the local reference deleted just above.
				GC.KeepAlive (p0);
				GC.KeepAlive (p3);
				GC.KeepAlive (p4);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_PLUS_SystemIdentifierCurrentGetContents' and count(parameter)=3 and parameter[1][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_ApiContext'] and parameter[2][@type='int'] and parameter[3][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_XmlDoc']]"
		[global::Android.Runtime.Register ("SK_PLUS_SystemIdentifierCurrentGetContents", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_PLUS_SystemIdentifierCurrentGetContents (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc p2)
		{
			// There are no string arguments, so nothing is created before the try block and the
			// finally block has no DeleteLocalRef.
			try {
				const string __id = "SK_PLUS_SystemIdentifierCurrentGetContents.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;";
				// There are three slots, for context, int and XmlDoc in signature order.
				Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue [3];
				__args [0] = new Java.Interop.JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new Java.Interop.JniArgumentValue (p1);
				// The SK_XmlDoc wrapper is passed by its raw handle, or as a Java null when p2 is
				// null.
				__args [2] = new Java.Interop.JniArgumentValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
				// The Java method receives only these three values, and its SK_ResultCode comes
				// back as an object reference.
				var __r = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				// p0 and p2 are the only reference-type arguments, so they are the only ones kept
				// alive past the call.
				GC.KeepAlive (p0);
				GC.KeepAlive (p2);
			}
		}
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_PLUS_SystemIdentifierCurrentSetContents' and count(parameter)=3 and parameter[1][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_ApiContext'] and parameter[2][@type='int'] and parameter[3][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_XmlDoc']]"
		[global::Android.Runtime.Register ("SK_PLUS_SystemIdentifierCurrentSetContents", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_PLUS_SystemIdentifierCurrentSetContents (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc p2)
		{
			// Like the method above, this one has no strings to convert, so the try block starts
			// straight away.
			try {
				// This signature is identical to that of
				// SK_PLUS_SystemIdentifierCurrentGetContents, so only the method name in the id
				// tells the two apart. If that name were copied between them, the other Java
				// method would be called with no type error at all.
				const string __id = "SK_PLUS_SystemIdentifierCurrentSetContents.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;";
				Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue [3];
				// A null context wrapper reaches Java as null, exactly as in the other wrappers.
				__args [0] = new Java.Interop.JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new Java.Interop.JniArgumentValue (p1);
				__args [2] = new Java.Interop.JniArgumentValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
				// The call is resolved by the id above through the same shared _members accessor.
				var __r = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				// The context and XmlDoc wrappers stay reachable until the Java call has returned.
				GC.KeepAlive (p0);
				GC.KeepAlive (p2);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_PermissionsGrantControlToWorld' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='com.garravan.client.interop.jni.plusnative.SK_PathType'] and parameter[3][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("SK_PermissionsGrantControlToWorld", "(ILcom/garravan/client/interop/jni/plusnative/SK_PathType;Ljava/lang/String;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_PermissionsGrantControlToWorld (int p0, global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_PathType p1, string p2)
		{
			// This wrapper takes an int, an SK_PathType and a string, and has no context argument,
			// unlike most in this class. Only p2 needs a local reference.
			var native_p2 = global::Android.Runtime.JNIEnv.NewString (p2);
			try {
				const string __id = "SK_PermissionsGrantControlToWorld.(ILcom/garravan/client/interop/jni/plusnative/SK_PathType;Ljava/lang/String;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;";
				// There are three slots, in signature order: int, path type object, string.
				Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue [3];
				__args [0] = new Java.Interop.JniArgumentValue (p0);
				// SK_PathType is passed as an object reference, not as an int, so a null p1
				// reaches Java as null rather than as a default value.
				__args [1] = new Java.Interop.JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				__args [2] = new Java.Interop.JniArgumentValue (native_p2);
				// The Java method returns an object, so the object-returning invoke is used here
				// as everywhere in this class.
				var __r = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				// The string reference is released whether the call succeeded or threw.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p2);
				// p1 is the only wrapper object to keep alive, because p0 is an int and p2 is
				// carried by the local reference deleted above.
				GC.KeepAlive (p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_RegistryValueGet' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_StringPointer']]"
		[global::Android.Runtime.Register ("SK_RegistryValueGet", "(ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_RegistryValueGet (int p0, string p1, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_StringPointer p2)
		{
			// The second parameter is the only string, and it is converted before the try block so
			// the finally block can delete it.
			var native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			try {
				const string __id = "SK_RegistryValueGet.(ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;";
				// There are three slots: int, string reference, and SK_StringPointer handle.
				Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue [3];
				__args [0] = new Java.Interop.JniArgumentValue (p0);
				__args [1] = new Java.Interop.JniArgumentValue (native_p1);
				// The SK_StringPointer wrapper is passed by handle, and it is kept alive below for
				// as long as Java may hold that handle during the call.
				__args [2] = new Java.Interop.JniArgumentValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
				var __r = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// The result code is wrapped and returned, and ownership of the reference passes
				// to the wrapper.
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
				// Only p2 needs KeepAlive, since the int and the string reference are not managed
				// wrappers.
				GC.KeepAlive (p2);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_RegistryValueSet' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("SK_RegistryValueSet", "(ILjava/lang/String;Ljava/lang/String;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_RegistryValueSet (int p0, string p1, string p2)
		{
			// Both strings are created before the try block, in parameter order, and both are
			// deleted in the finally block.
			var native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			var native_p2 = global::Android.Runtime.JNIEnv.NewString (p2);
			try {
				const string __id = "SK_RegistryValueSet.(ILjava/lang/String;Ljava/lang/String;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;";
				// There are three slots, for an int and two string references, matching
				// "(ILjava/lang/String;Ljava/lang/String;)".
				Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue [3];
				__args [0] = new Java.Interop.JniArgumentValue (p0);
				__args [1] = new Java.Interop.JniArgumentValue (native_p1);
				// The second string goes in the last slot. Swapping index 1 and index 2 would pass
				// the two strings in the wrong order with no error, because both have the same JNI
				// type.
				__args [2] = new Java.Interop.JniArgumentValue (native_p2);
				var __r = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				// Both local references are deleted. No GC.KeepAlive is needed here because every
				// argument is either an int or a reference owned by this method.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p2);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_SOLO_ActivateInstallationGetRequest' and count(parameter)=12 and parameter[1][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_ApiContext'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='java.lang.String'] and parameter[6][@type='int'] and parameter[7][@type='int'] and parameter[8][@type='boolean'] and parameter[9][@type='java.lang.String'] and parameter[10][@type='java.lang.String'] and parameter[11][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_XmlDoc'] and parameter[12][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_StringPointer']]"
		[global::Android.Runtime.Register ("SK_SOLO_ActivateInstallationGetRequest", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;IILjava/lang/String;Ljava/lang/String;IIZLjava/lang/String;Ljava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_SOLO_ActivateInstallationGetRequest (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, int p2, string p3, string p4, int p5, int p6, bool p7, string p8, string p9, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc p10, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_StringPointer p11)
		{
			// Four strings, p3, p4, p8 and p9, become local references and are deleted in the
			// finally block. The ints and the bool are passed by value.
			var native_p3 = global::Android.Runtime.JNIEnv.NewString (p3);
			var native_p4 = global::Android.Runtime.JNIEnv.NewString (p4);
			var native_p8 = global::Android.Runtime.JNIEnv.NewString (p8);
			var native_p9 = global::Android.Runtime.JNIEnv.NewString (p9);
			try {
				// This is the longest signature in the class, and every type letter in it must
				// line up with the slot filled at the same index below.
				const string __id = "SK_SOLO_ActivateInstallationGetRequest.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;IILjava/lang/String;Ljava/lang/String;IIZLjava/lang/String;Ljava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;";
				// There are twelve slots, filled by index in signature order: context, two ints,
				// two strings, two ints, a boolean, two strings, an XmlDoc and a StringPointer.
				// JNI reads the slots by position, so a swapped index passes wrong values without
				// a type error.
				Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue [12];
				__args [0] = new Java.Interop.JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new Java.Interop.JniArgumentValue (p1);
				__args [2] = new Java.Interop.JniArgumentValue (p2);
				// Slots 3 and 4 take the first pair of string references, which come between the
				// two leading ints and the two following ints.
				__args [3] = new Java.Interop.JniArgumentValue (native_p3);
				__args [4] = new Java.Interop.JniArgumentValue (native_p4);
				__args [5] = new Java.Interop.JniArgumentValue (p5);
				__args [6] = new Java.Interop.JniArgumentValue (p6);
				// The bool is stored as a JNI boolean, which matches the 'Z' in the signature.
				__args [7] = new Java.Interop.JniArgumentValue (p7);
				__args [8] = new Java.Interop.JniArgumentValue (native_p8);
				__args [9] = new Java.Interop.JniArgumentValue (native_p9);
				// The XmlDoc and StringPointer wrappers fill the last two slots by handle, or as
				// Java nulls when they are null.
				__args [10] = new Java.Interop.JniArgumentValue ((p10 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p10).Handle);
				__args [11] = new Java.Interop.JniArgumentValue ((p11 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p11).Handle);
				// All twelve values are read during this single call, and the stack block is
				// discarded when the method returns.
				var __r = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				// Each of the four string references is deleted exactly once, here, on both the
				// normal path and the exception path.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p3);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p4);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p8);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p9);
				// The three reference-type wrappers, p0, p10 and p11, are kept reachable until
				// after the Java call.
				GC.KeepAlive (p0);
				GC.KeepAlive (p10);
				GC.KeepAlive (p11);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_SOLO_CheckInstallationStatusGetRequest' and count(parameter)=5 and parameter[1][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_ApiContext'] and parameter[2][@type='int'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_XmlDoc'] and parameter[5][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_StringPointer']]"
		[global::Android.Runtime.Register ("SK_SOLO_CheckInstallationStatusGetRequest", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_SOLO_CheckInstallationStatusGetRequest (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, string p2, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc p3, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_StringPointer p4)
		{
			// This wrapper has the same five-argument shape as
			// SK_SOLO_DeactivateInstallationGetRequest and SK_SOLO_GetLicenseFileGetRequest below:
			// context, int, string, XmlDoc, StringPointer.
			var native_p2 = global::Android.Runtime.JNIEnv.NewString (p2);
			try {
				// Because those three signatures are identical, the method name in this id is all
				// that selects which Java method runs.
				const string __id = "SK_SOLO_CheckInstallationStatusGetRequest.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;";
				Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue [5];
				__args [0] = new Java.Interop.JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new Java.Interop.JniArgumentValue (p1);
				// The string reference sits in the third slot, after the context and the int.
				__args [2] = new Java.Interop.JniArgumentValue (native_p2);
				__args [3] = new Java.Interop.JniArgumentValue ((p3 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
				// The StringPointer handle comes last, after the XmlDoc, in line with the
				// signature's order.
				__args [4] = new Java.Interop.JniArgumentValue ((p4 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p4).Handle);
				var __r = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// The SK_ResultCode wrapper takes the returned local reference.
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p2);
				// Three wrappers are kept alive, which covers every reference-type argument apart
				// from the string.
				GC.KeepAlive (p0);
				GC.KeepAlive (p3);
				GC.KeepAlive (p4);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_SOLO_DeactivateInstallationGetRequest' and count(parameter)=5 and parameter[1][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_ApiContext'] and parameter[2][@type='int'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_XmlDoc'] and parameter[5][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_StringPointer']]"
		[global::Android.Runtime.Register ("SK_SOLO_DeactivateInstallationGetRequest", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_SOLO_DeactivateInstallationGetRequest (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, string p2, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc p3, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_StringPointer p4)
		{
			// The string is converted before the try block, and the finally block deletes it even
			// when the call throws.
			var native_p2 = global::Android.Runtime.JNIEnv.NewString (p2);
			try {
				// The signature is shared with the two neighbouring SOLO request wrappers, so only
				// the method name in this id sets it apart.
				const string __id = "SK_SOLO_DeactivateInstallationGetRequest.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;";
				Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue [5];
				__args [0] = new Java.Interop.JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new Java.Interop.JniArgumentValue (p1);
				__args [2] = new Java.Interop.JniArgumentValue (native_p2);
				// XmlDoc and StringPointer are passed by handle in the fourth and fifth slots.
				__args [3] = new Java.Interop.JniArgumentValue ((p3 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
				__args [4] = new Java.Interop.JniArgumentValue ((p4 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p4).Handle);
				// The static Java method is invoked with the five prepared arguments.
				var __r = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p2);
				// The context, XmlDoc and StringPointer wrappers stay reachable until this point.
				GC.KeepAlive (p0);
				GC.KeepAlive (p3);
				GC.KeepAlive (p4);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_SOLO_GetLicenseFileGetRequest' and count(parameter)=5 and parameter[1][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_ApiContext'] and parameter[2][@type='int'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_XmlDoc'] and parameter[5][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_StringPointer']]"
		[global::Android.Runtime.Register ("SK_SOLO_GetLicenseFileGetRequest", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_SOLO_GetLicenseFileGetRequest (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, string p2, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc p3, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_StringPointer p4)
		{
			// The single string argument becomes a local reference owned by this method.
			var native_p2 = global::Android.Runtime.JNIEnv.NewString (p2);
			try {
				// Only the method name in this id differs from the two previous wrappers, because
				// the argument types are the same.
				const string __id = "SK_SOLO_GetLicenseFileGetRequest.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;";
				Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue [5];
				__args [0] = new Java.Interop.JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new Java.Interop.JniArgumentValue (p1);
				__args [2] = new Java.Interop.JniArgumentValue (native_p2);
				// A null XmlDoc or StringPointer is passed to Java as null in its slot.
				__args [3] = new Java.Interop.JniArgumentValue ((p3 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
				__args [4] = new Java.Interop.JniArgumentValue ((p4 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p4).Handle);
				// The object-returning invoke yields a reference to the result code.
				var __r = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p2);
				// KeepAlive covers p0, p3 and p4, the wrapper arguments whose handles were copied
				// into __args.
				GC.KeepAlive (p0);
				GC.KeepAlive (p3);
				GC.KeepAlive (p4);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_SOLO_ManualRequestFileLoad' and count(parameter)=4 and parameter[1][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_ApiContext'] and parameter[2][@type='int'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_XmlDoc']]"
		[global::Android.Runtime.Register ("SK_SOLO_ManualRequestFileLoad", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_SOLO_ManualRequestFileLoad (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, string p2, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc p3)
		{
			// The one string is converted here, and there are four arguments in all: context, int,
			// string, XmlDoc.
			var native_p2 = global::Android.Runtime.JNIEnv.NewString (p2);
			try {
				const string __id = "SK_SOLO_ManualRequestFileLoad.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;";
				// There are four slots, one fewer than the request wrappers above, because there
				// is no StringPointer parameter.
				Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue [4];
				__args [0] = new Java.Interop.JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new Java.Interop.JniArgumentValue (p1);
				__args [2] = new Java.Interop.JniArgumentValue (native_p2);
				// The XmlDoc handle goes in the last slot.
				__args [3] = new Java.Interop.JniArgumentValue ((p3 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
				var __r = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// The returned local reference is handed over to the SK_ResultCode wrapper.
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p2);
				// p0 and p3 are the only wrapper arguments, so only they are kept alive.
				GC.KeepAlive (p0);
				GC.KeepAlive (p3);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_SOLO_ManualRequestFileSave' and count(parameter)=7 and parameter[1][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_ApiContext'] and parameter[2][@type='int'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='java.lang.String'] and parameter[6][@type='java.lang.String'] and parameter[7][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_XmlDoc']]"
		[global::Android.Runtime.Register ("SK_SOLO_ManualRequestFileSave", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_SOLO_ManualRequestFileSave (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, string p2, string p3, string p4, string p5, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc p6)
		{
			// Four strings become local references before the try block, so all four can be
			// deleted in the finally block.
			var native_p2 = global::Android.Runtime.JNIEnv.NewString (p2);
			var native_p3 = global::Android.Runtime.JNIEnv.NewString (p3);
			var native_p4 = global::Android.Runtime.JNIEnv.NewString (p4);
			var native_p5 = global::Android.Runtime.JNIEnv.NewString (p5);
			try {
				const string __id = "SK_SOLO_ManualRequestFileSave.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;";
				// There are seven slots, in signature order: context, int, four string references,
				// then the XmlDoc handle. The four strings share one JNI type, so their order is
				// not checked.
				Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue [7];
				__args [0] = new Java.Interop.JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new Java.Interop.JniArgumentValue (p1);
				// Slots 2 to 5 must hold p2 to p5 in that order, or the Java method receives the
				// strings in the wrong positions.
				__args [2] = new Java.Interop.JniArgumentValue (native_p2);
				__args [3] = new Java.Interop.JniArgumentValue (native_p3);
				__args [4] = new Java.Interop.JniArgumentValue (native_p4);
				__args [5] = new Java.Interop.JniArgumentValue (native_p5);
				// The XmlDoc handle is last, or a Java null when p6 is null.
				__args [6] = new Java.Interop.JniArgumentValue ((p6 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p6).Handle);
				var __r = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// The result code comes back wrapped, and the wrapper owns the returned reference.
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				// Each string reference created above is deleted once, whether or not the call
				// threw.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p2);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p3);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p4);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p5);
				// The context and XmlDoc wrappers are kept reachable until the Java call has
				// finished with their handles.
				GC.KeepAlive (p0);
				GC.KeepAlive (p6);
			}
		}
	}
}
