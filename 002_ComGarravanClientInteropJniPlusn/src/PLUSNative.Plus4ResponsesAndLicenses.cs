/*
 * Calls static Java methods of the Java PLUSNative class from .NET and turns each Java result into
 * an SK_ResultCode wrapper. Each method follows the same path: it converts any string argument
 * into a Java local string, fills a stack-allocated JNI argument array in signature order, and
 * invokes the static Java method by its name and JNI signature through _members.StaticMethods. The
 * returned Java object is then wrapped with ownership of its local reference. A finally block
 * deletes the temporary string reference and keeps every object argument alive until the Java call
 * has returned. Wrapper arguments that are null reach Java as a null reference.
 */
namespace Com.Garravan.Client.Interop.Jni.Plusnative
{
	using System;
	using Android.Runtime;
	using Java.Interop;
	
	public partial class PLUSNative : global::Java.Lang.Object {
		
		
		/// <summary>
		/// Binds this managed method to the Java static method with the same name. Under standard
		/// JNI signature rules the descriptor reads as (context, int, String, three SK_IntPointer,
		/// SK_StringPointer) returning SK_ResultCode. The descriptor must stay identical to the one
		/// passed to InvokeObjectMethod below and to the Java declaration, or method lookup fails
		/// at run time.
		/// </summary>
		[global::Android.Runtime.Register ("SK_PLUS4_GetTcDataResponse", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe SK_ResultCode SK_PLUS4_GetTcDataResponse (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, string p2, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_IntPointer p3, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_IntPointer p4, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_IntPointer p5, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_StringPointer p6)
		{
			// Creates the Java string before the try block, so the finally block only ever deletes
			// a reference that was actually created.
			IntPtr native_p2 = JNIEnv.NewString (p2);
			try {
				// The array holds exactly seven slots, one per Java parameter. Slot i must match
				// parameter i of the signature, because JNI reads the values by position and not
				// by type.
				JniArgumentValue* __args = stackalloc JniArgumentValue [7];
				// A null wrapper becomes IntPtr.Zero, which Java receives as null; a non-null
				// wrapper passes its existing Java handle, not a copy. If the Java side stores
				// values into the pointer objects p3 to p6, the caller sees them through those
				// same wrappers after the call.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1);
				__args [2] = new JniArgumentValue (native_p2);
				__args [3] = new JniArgumentValue ((p3 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
				__args [4] = new JniArgumentValue ((p4 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p4).Handle);
				__args [5] = new JniArgumentValue ((p5 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p5).Handle);
				__args [6] = new JniArgumentValue ((p6 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p6).Handle);
				// The key is the method name, a dot, and then the JNI descriptor. Overloads on the
				// Java side are told apart only by this descriptor, so changing one parameter type
				// here without changing the Java method breaks the binding.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_PLUS4_GetTcDataResponse.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				// TransferLocalRef hands the returned local reference to the new wrapper, which
				// becomes responsible for releasing it, so __rm must not be deleted separately
				// here.
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Releases the local reference created by NewString. Without this, each call would
				// leave one entry in the thread's JNI local reference table until the native frame
				// returns, and repeated calls from managed code could exhaust it.
				JNIEnv.DeleteLocalRef (native_p2);
				// Keeps the wrapper reachable until the Java call has finished. Otherwise the
				// garbage collector could finalize p0 after its Handle was read and release the
				// Java object while Java is still using it.
				GC.KeepAlive (p0);
				GC.KeepAlive (p3);
				GC.KeepAlive (p4);
				GC.KeepAlive (p5);
				GC.KeepAlive (p6);
			}
		}
		
		
		/// <summary>
		/// Binds to the Java static method taking three ints and one SK_IntPointer, as the
		/// descriptor (IIIL...SK_IntPointer;) shows, and returning SK_ResultCode.
		/// </summary>
		[global::Android.Runtime.Register ("SK_PLUS4_NDecrypt", "(IIILcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe SK_ResultCode SK_PLUS4_NDecrypt (int p0, int p1, int p2, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_IntPointer p3)
		{
			try {
				// Four slots: three primitive ints are copied by value, and the pointer wrapper in
				// the last slot is passed by reference.
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (p1);
				__args [2] = new JniArgumentValue (p2);
				// Only p3 is a Java object, so it is the only argument that needs a null check
				// here.
				__args [3] = new JniArgumentValue ((p3 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
				// Same name-plus-descriptor lookup as the other methods. This descriptor is
				// identical in shape to SK_PLUS4_NEncrypt's, so only the method name tells the two
				// apart.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_PLUS4_NDecrypt.(IIILcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Only p3 gets a KeepAlive call, because int arguments have no Java handle that
				// could be released early.
				GC.KeepAlive (p3);
			}
		}
		
		
		/// <summary>
		/// Binds to the Java static method with the same (int, int, int, SK_IntPointer) shape as
		/// SK_PLUS4_NDecrypt, returning SK_ResultCode; only the name differs.
		/// </summary>
		[global::Android.Runtime.Register ("SK_PLUS4_NEncrypt", "(IIILcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe SK_ResultCode SK_PLUS4_NEncrypt (int p0, int p1, int p2, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_IntPointer p3)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (p1);
				__args [2] = new JniArgumentValue (p2);
				// p3 is the only object argument; null becomes a Java null reference.
				__args [3] = new JniArgumentValue ((p3 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_PLUS4_NEncrypt.(IIILcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps p3 alive through the call so that its handle, read in the argument array,
				// still refers to a live Java object.
				GC.KeepAlive (p3);
			}
		}
		
		
		/// <summary>
		/// Binds to the Java static method taking a context, an int, a String and two SK_IntPointer
		/// objects, returning SK_ResultCode.
		/// </summary>
		[global::Android.Runtime.Register ("SK_PLUS4_PostEvalDataResponse", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe SK_ResultCode SK_PLUS4_PostEvalDataResponse (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, string p2, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_IntPointer p3, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_IntPointer p4)
		{
			// A new local reference is created for every call and is owned by this method until
			// the finally block deletes it.
			IntPtr native_p2 = JNIEnv.NewString (p2);
			try {
				// Five slots for the five parameters: the context, the int, the string handle and
				// the two pointer wrappers, in descriptor order.
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1);
				__args [2] = new JniArgumentValue (native_p2);
				__args [3] = new JniArgumentValue ((p3 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
				__args [4] = new JniArgumentValue ((p4 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p4).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_PLUS4_PostEvalDataResponse.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Deleting the string reference and keeping the object arguments alive both happen
				// whether the call returns normally or throws.
				JNIEnv.DeleteLocalRef (native_p2);
				GC.KeepAlive (p0);
				GC.KeepAlive (p3);
				GC.KeepAlive (p4);
			}
		}
		
		
		/// <summary>
		/// Binds to the Java static method taking a context, an int, a String and one
		/// SK_IntPointer, returning SK_ResultCode.
		/// </summary>
		[global::Android.Runtime.Register ("SK_PLUS4_PostRegDataResponse", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe SK_ResultCode SK_PLUS4_PostRegDataResponse (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, string p2, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_IntPointer p3)
		{
			// p2 is converted here and released in the finally block below; its handle is valid
			// only for the duration of this method.
			IntPtr native_p2 = JNIEnv.NewString (p2);
			try {
				// Four slots: object, int, string, object. The int sits between two references, so
				// its position must follow the descriptor exactly.
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1);
				__args [2] = new JniArgumentValue (native_p2);
				__args [3] = new JniArgumentValue ((p3 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_PLUS4_PostRegDataResponse.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p2);
				GC.KeepAlive (p0);
				GC.KeepAlive (p3);
			}
		}
		
		
		/// <summary>
		/// Binds to a Java static method with seven ints and two SK_IntPointer objects. Counting
		/// the descriptor gives IIIIIII, which is seven ints, plus two object references: nine
		/// parameters in all, matching the nine-slot array.
		/// </summary>
		[global::Android.Runtime.Register ("SK_PLUS4_ValidateTriggerCode", "(IIIIIIILcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe SK_ResultCode SK_PLUS4_ValidateTriggerCode (int p0, int p1, int p2, int p3, int p4, int p5, int p6, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_IntPointer p7, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_IntPointer p8)
		{
			try {
				// Slots 0 to 6 hold the ints p0 to p6 in order, and slots 7 and 8 hold the two
				// pointer handles. Reordering any of them silently passes values to the wrong Java
				// parameters.
				JniArgumentValue* __args = stackalloc JniArgumentValue [9];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (p1);
				__args [2] = new JniArgumentValue (p2);
				__args [3] = new JniArgumentValue (p3);
				__args [4] = new JniArgumentValue (p4);
				__args [5] = new JniArgumentValue (p5);
				__args [6] = new JniArgumentValue (p6);
				// A null p7 or p8 is sent as a Java null reference, not as an empty pointer
				// object.
				__args [7] = new JniArgumentValue ((p7 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p7).Handle);
				__args [8] = new JniArgumentValue ((p8 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p8).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_PLUS4_ValidateTriggerCode.(IIIIIIILcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Only the two object arguments need KeepAlive; the seven ints were copied by
				// value into the array.
				GC.KeepAlive (p7);
				GC.KeepAlive (p8);
			}
		}
		
		
		/// <summary>
		/// Binds to the Java static method taking a context, an int and a String, returning
		/// SK_ResultCode.
		/// </summary>
		[global::Android.Runtime.Register ("SK_PLUS_LicenseAliasAdd", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe SK_ResultCode SK_PLUS_LicenseAliasAdd (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, string p2)
		{
			// Converts p2 to a Java string, whose local reference this method owns and releases in
			// the finally block.
			IntPtr native_p2 = JNIEnv.NewString (p2);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1);
				__args [2] = new JniArgumentValue (native_p2);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_PLUS_LicenseAliasAdd.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Releases the string reference before returning; the SK_ResultCode wrapper
				// already holds its own reference to the result.
				JNIEnv.DeleteLocalRef (native_p2);
				GC.KeepAlive (p0);
			}
		}
		
		
		/// <summary>
		/// Binds to the Java static method taking a context, an int and one SK_IntPointer,
		/// returning SK_ResultCode. Its descriptor has the same shape as
		/// SK_PLUS_LicenseAliasGetTotal's.
		/// </summary>
		[global::Android.Runtime.Register ("SK_PLUS_LicenseAliasGetCount", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe SK_ResultCode SK_PLUS_LicenseAliasGetCount (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_IntPointer p2)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1);
				// The pointer wrapper is passed by handle. If Java stores a count in it, that
				// value is read back through p2 after this call.
				__args [2] = new JniArgumentValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_PLUS_LicenseAliasGetCount.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Both object arguments are kept reachable until the Java method has returned.
				GC.KeepAlive (p0);
				GC.KeepAlive (p2);
			}
		}
		
		
		/// <summary>
		/// Binds to the Java static method taking a context, an int and one SK_IntPointer,
		/// returning SK_ResultCode. It is distinguished from SK_PLUS_LicenseAliasGetCount only by
		/// name.
		/// </summary>
		[global::Android.Runtime.Register ("SK_PLUS_LicenseAliasGetTotal", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe SK_ResultCode SK_PLUS_LicenseAliasGetTotal (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_IntPointer p2)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1);
				// As in the other methods, a null p2 is sent as a Java null reference.
				__args [2] = new JniArgumentValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_PLUS_LicenseAliasGetTotal.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (p0);
				GC.KeepAlive (p2);
			}
		}
		
		
		/// <summary>
		/// Binds to the Java static method taking a context, two ints and an SK_XmlDoc, returning
		/// SK_ResultCode.
		/// </summary>
		[global::Android.Runtime.Register ("SK_PLUS_LicenseCreateNew", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;IILcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe SK_ResultCode SK_PLUS_LicenseCreateNew (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, int p2, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc p3)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1);
				__args [2] = new JniArgumentValue (p2);
				// The SK_XmlDoc wrapper is passed by its existing handle, so Java works on the
				// same object the caller holds.
				__args [3] = new JniArgumentValue ((p3 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_PLUS_LicenseCreateNew.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;IILcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps both the context and the document wrapper alive until Java is done with
				// their handles.
				GC.KeepAlive (p0);
				GC.KeepAlive (p3);
			}
		}
		
		
		/// <summary>
		/// Binds to the Java static method taking only a context and an int, returning
		/// SK_ResultCode.
		/// </summary>
		[global::Android.Runtime.Register ("SK_PLUS_LicenseDispose", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;I)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe SK_ResultCode SK_PLUS_LicenseDispose (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1);
				// Only two arguments are passed, so the two-slot array in this method exactly
				// matches the (object, int) descriptor.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_PLUS_LicenseDispose.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;I)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps p0 alive through the call; p1 is an int and needs no KeepAlive.
				GC.KeepAlive (p0);
			}
		}
		
		
		/// <summary>
		/// Binds to the Java static method taking a context, an int and a String, returning
		/// SK_ResultCode. Its descriptor has the same shape as SK_PLUS_LicenseAliasAdd's.
		/// </summary>
		[global::Android.Runtime.Register ("SK_PLUS_LicenseFileLoad", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe SK_ResultCode SK_PLUS_LicenseFileLoad (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, string p2)
		{
			// The string is converted before the try block, so a failure during conversion skips
			// the finally block, which has nothing to release yet.
			IntPtr native_p2 = JNIEnv.NewString (p2);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1);
				__args [2] = new JniArgumentValue (native_p2);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_PLUS_LicenseFileLoad.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Releases the temporary Java string whether the call returns normally or throws.
				JNIEnv.DeleteLocalRef (native_p2);
				GC.KeepAlive (p0);
			}
		}
		
		
		/// <summary>
		/// Binds to the Java static method taking a context, an int, a String and an SK_XmlDoc,
		/// returning SK_ResultCode.
		/// </summary>
		[global::Android.Runtime.Register ("SK_PLUS_LicenseFileSave", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe SK_ResultCode SK_PLUS_LicenseFileSave (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, string p2, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc p3)
		{
			// p2 becomes a local Java string owned by this method until the finally block.
			IntPtr native_p2 = JNIEnv.NewString (p2);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1);
				__args [2] = new JniArgumentValue (native_p2);
				__args [3] = new JniArgumentValue ((p3 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_PLUS_LicenseFileSave.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Three cleanups are needed: one deleted string reference and two KeepAlive calls
				// for the object arguments p0 and p3.
				JNIEnv.DeleteLocalRef (native_p2);
				GC.KeepAlive (p0);
				GC.KeepAlive (p3);
			}
		}
		
		
		/// <summary>
		/// Binds to the Java static method taking a context, an int and an SK_StringPointer,
		/// returning SK_ResultCode.
		/// </summary>
		[global::Android.Runtime.Register ("SK_PLUS_LicenseGetDocumentString", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe SK_ResultCode SK_PLUS_LicenseGetDocumentString (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_StringPointer p2)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1);
				// The string pointer wrapper is passed as an object reference, not converted to a
				// string. Any text Java places in it stays inside that Java object, where it can
				// be read through p2.
				__args [2] = new JniArgumentValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_PLUS_LicenseGetDocumentString.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps both wrappers alive until the call returns, so their handles stay valid
				// while Java uses them.
				GC.KeepAlive (p0);
				GC.KeepAlive (p2);
			}
		}
		
		
		/// <summary>
		/// Binds to the Java static method taking a context, an int and an SK_XmlDoc, returning
		/// SK_ResultCode. Its descriptor has the same shape as SK_PLUS_LicenseLoad's.
		/// </summary>
		[global::Android.Runtime.Register ("SK_PLUS_LicenseGetXmlDocument", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe SK_ResultCode SK_PLUS_LicenseGetXmlDocument (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc p2)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1);
				// The document wrapper is passed by handle, so Java receives the caller's object
				// itself.
				__args [2] = new JniArgumentValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_PLUS_LicenseGetXmlDocument.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (p0);
				GC.KeepAlive (p2);
			}
		}
		
		
		/// <summary>
		/// Binds to the Java static method taking a context, an int and an SK_XmlDoc, returning
		/// SK_ResultCode. It is distinguished from SK_PLUS_LicenseGetXmlDocument only by name.
		/// </summary>
		[global::Android.Runtime.Register ("SK_PLUS_LicenseLoad", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe SK_ResultCode SK_PLUS_LicenseLoad (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc p2)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1);
				// A null document wrapper reaches Java as a null reference.
				__args [2] = new JniArgumentValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_PLUS_LicenseLoad.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps p2 alive after its handle has been used, for the same reason as p0: so the
				// Java object is not released mid-call.
				GC.KeepAlive (p0);
				GC.KeepAlive (p2);
			}
		}
		
	}
}
