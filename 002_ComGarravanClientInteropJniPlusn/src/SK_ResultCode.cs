/*
 * Exposes a Java enum of result codes to managed code through JNI. Each static property reads one
 * Java static field and wraps it as an SK_ResultCode. FromInt, ToInt, ValueOf and Values forward
 * to the Java methods of the same enum. Every member goes through the static _members lookup
 * table, which binds to the Java class by its JNI name and resolves field and method IDs on first
 * use, so no setup call is needed first. The managed side keeps no other state: each read or call
 * crosses into the Java runtime, and the returned reference is handed to
 * Java.Lang.Object.GetObject or JNIEnv.GetArray, which take ownership of it.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Garravan.Client.Interop.Jni.Plusnative
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']"
	[global::Android.Runtime.Register ("com/garravan/client/interop/jni/plusnative/SK_ResultCode", DoNotGenerateAcw=true)]
	public sealed partial class SK_ResultCode : global::Java.Lang.Enum {
		/// <summary>
		/// One lookup table for the whole type, created when the class is first touched. It pairs
		/// the JNI class name with the managed type and resolves the Java class, field IDs and
		/// method IDs on demand, keeping them for later calls. Every getter and method below
		/// depends on it, so the class string must match the Java class exactly, with slashes
		/// instead of dots, or the first member access throws.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/garravan/client/interop/jni/plusnative/SK_ResultCode", typeof (SK_ResultCode));

		/// <summary>
		/// Gives the base Java.Lang.Object plumbing the same table the static members use, so
		/// instance calls on a wrapper, such as ToInt, resolve against this Java class.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_CONTEXT_INVALID']"
		[Register ("SK_ERROR_CONTEXT_INVALID")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorContextInvalid {
			// The id string is the Java field name, a dot, then the JNI type descriptor. The L...;
			// descriptor tells JNI the field holds an object of this enum class, and a field with
			// that name but another type would not match.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_CONTEXT_INVALID.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_COULD_NOT_DELETE_FILE']"
		[Register ("SK_ERROR_COULD_NOT_DELETE_FILE")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorCouldNotDeleteFile {
			// GetObjectValue returns a JNI local reference. Passing TransferLocalRef hands it to
			// GetObject, which releases it, so this getter needs no DeleteLocalRef of its own.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_COULD_NOT_DELETE_FILE.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_COULD_NOT_LOAD_LICENSE']"
		[Register ("SK_ERROR_COULD_NOT_LOAD_LICENSE")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorCouldNotLoadLicense {
			// Nothing is cached on the managed side, so every read of this property is a fresh JNI
			// field read plus a peer lookup. Inside a loop, read it once into a local.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_COULD_NOT_LOAD_LICENSE.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_COULD_NOT_LOAD_VOLUME_DOWNLOADABLE_LICENSE']"
		[Register ("SK_ERROR_COULD_NOT_LOAD_VOLUME_DOWNLOADABLE_LICENSE")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorCouldNotLoadVolumeDownloadableLicense {
			// GetObject returns the existing managed peer if this Java object already has one.
			// Otherwise it builds a new wrapper through the internal (IntPtr, JniHandleOwnership)
			// constructor.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_COULD_NOT_LOAD_VOLUME_DOWNLOADABLE_LICENSE.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_COULD_NOT_OPEN_FILE']"
		[Register ("SK_ERROR_COULD_NOT_OPEN_FILE")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorCouldNotOpenFile {
			// Under the JNI rules, the first static field access initializes the Java class if it
			// has not been initialized yet. That is when a Java enum creates its constants, so the
			// first read of any property here may run the Java static initializer.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_COULD_NOT_OPEN_FILE.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_COULD_NOT_OPEN_REGISTRY_KEY']"
		[Register ("SK_ERROR_COULD_NOT_OPEN_REGISTRY_KEY")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorCouldNotOpenRegistryKey {
			// _members resolves the field ID once and reuses it afterwards. A typo in the name or
			// descriptor is not caught when building; it shows up as an exception the first time
			// this property is read.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_COULD_NOT_OPEN_REGISTRY_KEY.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_COULD_NOT_READ_FILE']"
		[Register ("SK_ERROR_COULD_NOT_READ_FILE")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorCouldNotReadFile {
			// The managed name is the Java name split on underscores and written in PascalCase,
			// for example SK_ERROR_COULD_NOT_READ_FILE becomes SkErrorCouldNotReadFile. The
			// property name can be changed freely, but the quoted field name cannot.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_COULD_NOT_READ_FILE.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_COULD_NOT_READ_PERMISSIONS']"
		[Register ("SK_ERROR_COULD_NOT_READ_PERMISSIONS")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorCouldNotReadPermissions {
			// The result is typed as SK_ResultCode, so it can be passed straight to any bound Java
			// method that takes this enum, with no conversion.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_COULD_NOT_READ_PERMISSIONS.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_COULD_NOT_READ_REGISTRY_KEY']"
		[Register ("SK_ERROR_COULD_NOT_READ_REGISTRY_KEY")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorCouldNotReadRegistryKey {
			// If the Java field held null, the handle would be zero and GetObject would return
			// null rather than throw. Callers that cannot rule this out should check before
			// calling instance members.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_COULD_NOT_READ_REGISTRY_KEY.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_COULD_NOT_SAVE_LICENSE']"
		[Register ("SK_ERROR_COULD_NOT_SAVE_LICENSE")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorCouldNotSaveLicense {
			// To compare codes, use Equals(Java.Lang.Object), which calls Java equals. Java enums
			// compare by identity there, so two wrappers of the same Java constant compare equal.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_COULD_NOT_SAVE_LICENSE.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_COULD_NOT_SAVE_NETWORK_CERTIFICATE']"
		[Register ("SK_ERROR_COULD_NOT_SAVE_NETWORK_CERTIFICATE")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorCouldNotSaveNetworkCertificate {
			// The inherited Name() returns the Java constant name, here
			// "SK_ERROR_COULD_NOT_SAVE_NETWORK_CERTIFICATE", not the managed property name. That
			// Java name is the string ValueOf accepts.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_COULD_NOT_SAVE_NETWORK_CERTIFICATE.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_COULD_NOT_SET_PERMISSIONS']"
		[Register ("SK_ERROR_COULD_NOT_SET_PERMISSIONS")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorCouldNotSetPermissions {
			// The inherited Ordinal() is the position in the Java declaration order. It is
			// separate from ToInt, so code should not assume the two numbers agree.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_COULD_NOT_SET_PERMISSIONS.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_COULD_NOT_WRITE_FILE']"
		[Register ("SK_ERROR_COULD_NOT_WRITE_FILE")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorCouldNotWriteFile {
			// GetObject may hand back a peer that other code already holds. Disposing the returned
			// object can therefore invalidate it for those holders too, and a later read then
			// needs a new wrapper.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_COULD_NOT_WRITE_FILE.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_COULD_NOT_WRITE_REGISTRY_KEY']"
		[Register ("SK_ERROR_COULD_NOT_WRITE_REGISTRY_KEY")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorCouldNotWriteRegistryKey {
			// The getter is static and reads through StaticFields against the class itself, so no
			// SK_ResultCode instance has to exist before it is called.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_COULD_NOT_WRITE_REGISTRY_KEY.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_DATETIME_CONVERSION_FAILED']"
		[Register ("SK_ERROR_DATETIME_CONVERSION_FAILED")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorDatetimeConversionFailed {
			// Only the id string decides which Java field is read. Keep it and the Register
			// attribute naming the same field when editing, so the two stay consistent.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_DATETIME_CONVERSION_FAILED.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_DECRYPTION_FAILED']"
		[Register ("SK_ERROR_DECRYPTION_FAILED")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorDecryptionFailed {
			// Releasing the local reference through TransferLocalRef matters here. JNI local
			// references otherwise stay live until the native frame ends, and many reads in one
			// frame would pile them up.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_DECRYPTION_FAILED.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_ENCRYPTION_FAILED']"
		[Register ("SK_ERROR_ENCRYPTION_FAILED")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorEncryptionFailed {
			// ValueOf("SK_ERROR_ENCRYPTION_FAILED") returns the same Java constant this property
			// reads, so Equals between the two results is true.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_ENCRYPTION_FAILED.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_HTTP_CONNECTION_FAILED']"
		[Register ("SK_ERROR_HTTP_CONNECTION_FAILED")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorHttpConnectionFailed {
			// To turn a raw int from elsewhere into one of these values, call FromInt once.
			// Testing the int against ToInt of each property would cost several JNI round trips
			// per property.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_HTTP_CONNECTION_FAILED.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_HTTP_COULD_NOT_RESOLVE_HOST']"
		[Register ("SK_ERROR_HTTP_COULD_NOT_RESOLVE_HOST")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorHttpCouldNotResolveHost {
			// These values are objects, not compile-time constants, so they cannot appear as C#
			// switch case labels. Branch with Equals, or switch on ToInt() or Name() instead.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_HTTP_COULD_NOT_RESOLVE_HOST.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_HTTP_INITIALIZATION_FAILED']"
		[Register ("SK_ERROR_HTTP_INITIALIZATION_FAILED")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorHttpInitializationFailed {
			// There is no try/catch here. Any failure in the JNI field read, such as a missing
			// field, propagates to the caller as an exception.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_HTTP_INITIALIZATION_FAILED.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_INSTALLATIONID_REQUIRED']"
		[Register ("SK_ERROR_INSTALLATIONID_REQUIRED")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorInstallationidRequired {
			// "Installationid" keeps one capital because the Java name has no underscore between
			// those words; the PascalCase mapping only splits at underscores.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_INSTALLATIONID_REQUIRED.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_INVALID_ARGUMENTS']"
		[Register ("SK_ERROR_INVALID_ARGUMENTS")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorInvalidArguments {
			// The returned wrapper keeps a JNI reference to the Java constant for as long as it
			// lives, so holding it keeps that Java object reachable.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_INVALID_ARGUMENTS.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_INVALID_CLIENT_KEY']"
		[Register ("SK_ERROR_INVALID_CLIENT_KEY")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorInvalidClientKey {
			// Use a property when the code is known while writing the caller. Use Values() when
			// all codes must be enumerated, for example to build a lookup by ToInt().
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_INVALID_CLIENT_KEY.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_INVALID_DATA']"
		[Register ("SK_ERROR_INVALID_DATA")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorInvalidData {
			// If the Java package ever moves, this descriptor must change together with the class
			// name given to _members. Both embed the package path with slashes, not dots.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_INVALID_DATA.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_INVALID_LICENSE_TYPE']"
		[Register ("SK_ERROR_INVALID_LICENSE_TYPE")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorInvalidLicenseType {
			// The first read pays for resolving the field ID. Later reads reuse the cached ID and
			// perform only the field read and the peer lookup.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_INVALID_LICENSE_TYPE.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_INVALID_PRODUCTID']"
		[Register ("SK_ERROR_INVALID_PRODUCTID")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorInvalidProductid {
			// "Productid" mirrors the Java name, which has no underscore inside that word, so it
			// gets a single capital like the other joined words here.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_INVALID_PRODUCTID.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_INVALID_PRODUCTOPTIONID']"
		[Register ("SK_ERROR_INVALID_PRODUCTOPTIONID")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorInvalidProductoptionid {
			// This is a reference type, not a C# enum. Casting it to int does not compile; use
			// ToInt() to get the Java-side number.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_INVALID_PRODUCTOPTIONID.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_INVALID_SERVER_KEY']"
		[Register ("SK_ERROR_INVALID_SERVER_KEY")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorInvalidServerKey {
			// An uninitialized field or local of type SK_ResultCode defaults to null, not to any
			// of these constants, so initialize it explicitly when a starting value is needed.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_INVALID_SERVER_KEY.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_IO_OPERATION_FAILED']"
		[Register ("SK_ERROR_IO_OPERATION_FAILED")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorIoOperationFailed {
			// These are not bit flags. No | or & operators are defined for this type, so combining
			// two codes does not compile.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_IO_OPERATION_FAILED.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_LIBRARY_FUNCTION_UNAVAILABLE']"
		[Register ("SK_ERROR_LIBRARY_FUNCTION_UNAVAILABLE")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorLibraryFunctionUnavailable {
			// When persisting a code, store Name() or ToInt() rather than the wrapper. The wrapper
			// holds a JVM reference that means nothing outside the running process.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_LIBRARY_FUNCTION_UNAVAILABLE.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_LIBRARY_UNAVAILABLE']"
		[Register ("SK_ERROR_LIBRARY_UNAVAILABLE")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorLibraryUnavailable {
			// The descriptor lets JNI reject a field of the same name but another type, so the
			// getter never wraps an object of an unexpected class under this type.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_LIBRARY_UNAVAILABLE.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_LICENSE_ALIAS_VALIDATION_FAILED']"
		[Register ("SK_ERROR_LICENSE_ALIAS_VALIDATION_FAILED")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorLicenseAliasValidationFailed {
			// Reading one property resolves only its own field; it does not look up or read any of
			// the other constants.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_LICENSE_ALIAS_VALIDATION_FAILED.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_LICENSE_ALIAS_VALIDATION_TIME_MISMATCH']"
		[Register ("SK_ERROR_LICENSE_ALIAS_VALIDATION_TIME_MISMATCH")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorLicenseAliasValidationTimeMismatch {
			// Interpolating this value into a string calls ToString, which crosses into Java
			// toString. Log ToInt() and Name() explicitly when the exact form matters.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_LICENSE_ALIAS_VALIDATION_TIME_MISMATCH.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_LICENSE_EXPIRED']"
		[Register ("SK_ERROR_LICENSE_EXPIRED")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorLicenseExpired {
			// The properties give no compile-time guarantee that the Java enum still declares each
			// name. After the Java library changes, reading every property once shows which names
			// no longer resolve.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_LICENSE_EXPIRED.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_LICENSE_NOT_EFFECTIVE_YET']"
		[Register ("SK_ERROR_LICENSE_NOT_EFFECTIVE_YET")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorLicenseNotEffectiveYet {
			// Unlike a C# enum member, this value cannot be used in const declarations, default
			// parameter values or attribute arguments, because getting it requires a runtime JNI
			// call.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_LICENSE_NOT_EFFECTIVE_YET.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_LICENSE_SYSTEM_IDENTIFIERS_DONT_MATCH']"
		[Register ("SK_ERROR_LICENSE_SYSTEM_IDENTIFIERS_DONT_MATCH")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorLicenseSystemIdentifiersDontMatch {
			// ValueOf(SkErrorLicenseSystemIdentifiersDontMatch.Name()) returns an object that
			// Equals this one. This round trip through Name() also works for every other property
			// here.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_LICENSE_SYSTEM_IDENTIFIERS_DONT_MATCH.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_MEMORY_ALLOCATION']"
		[Register ("SK_ERROR_MEMORY_ALLOCATION")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorMemoryAllocation {
			// Java enum constant fields are final, so the Java object behind this property does
			// not change while the process runs. Consumer code may keep the wrapper in its own
			// static readonly field to avoid repeated reads.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_MEMORY_ALLOCATION.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_MODULE_NOT_ACTIVE']"
		[Register ("SK_ERROR_MODULE_NOT_ACTIVE")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorModuleNotActive {
			// ToInt on this value returns whatever integer the Java enum assigns. The managed side
			// keeps no table of these numbers.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_MODULE_NOT_ACTIVE.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_NETWORK_CERTIFICATE_INVALID_PATH']"
		[Register ("SK_ERROR_NETWORK_CERTIFICATE_INVALID_PATH")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorNetworkCertificateInvalidPath {
			// Because each access goes through _members, calling this before any other member is
			// fine; the static table is created before the first property runs.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_NETWORK_CERTIFICATE_INVALID_PATH.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_NETWORK_CERTIFICATE_REQUIRED']"
		[Register ("SK_ERROR_NETWORK_CERTIFICATE_REQUIRED")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorNetworkCertificateRequired {
			// A method that returns SK_ResultCode may give null. Check for it before calling
			// ToInt, which is an instance call and throws NullReferenceException on null.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_NETWORK_CERTIFICATE_REQUIRED.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_NETWORK_LICENSE_FULL']"
		[Register ("SK_ERROR_NETWORK_LICENSE_FULL")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorNetworkLicenseFull {
			// Values() includes the constant this property reads, at the position Java declares
			// it.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_NETWORK_LICENSE_FULL.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_NETWORK_SEMAPHORE_INVALID_PATH']"
		[Register ("SK_ERROR_NETWORK_SEMAPHORE_INVALID_PATH")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorNetworkSemaphoreInvalidPath {
			// Reading this property has no effect on managed state, so repeated reads differ only
			// in cost, never in which Java constant comes back.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_NETWORK_SEMAPHORE_INVALID_PATH.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_NETWORK_SEMAPHORE_LOCK_FAILED']"
		[Register ("SK_ERROR_NETWORK_SEMAPHORE_LOCK_FAILED")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorNetworkSemaphoreLockFailed {
			// The wrapper type comes from the generic argument of GetObject. The JNI descriptor is
			// what guarantees the Java object really is this enum class.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_NETWORK_SEMAPHORE_LOCK_FAILED.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_NONE']"
		[Register ("SK_ERROR_NONE")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorNone {
			// SkErrorNone is an object like every other code here. A null result and SkErrorNone
			// are different: null means no object came back at all.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_NONE.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_PLATFORM_ERROR']"
		[Register ("SK_ERROR_PLATFORM_ERROR")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorPlatformError {
			// The field name and descriptor are joined with a dot in the id string. Code elsewhere
			// in this file follows the same name-dot-signature form for method ids.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_PLATFORM_ERROR.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_PLUS_EVALUATION_INVALID']"
		[Register ("SK_ERROR_PLUS_EVALUATION_INVALID")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorPlusEvaluationInvalid {
			// Each constant read here goes through the same table, so a wrong class name in
			// _members makes every property fail together rather than one at a time.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_PLUS_EVALUATION_INVALID.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_PLUS_EVALUATION_WARNING']"
		[Register ("SK_ERROR_PLUS_EVALUATION_WARNING")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorPlusEvaluationWarning {
			// Equals on two values read from different properties is false even if their ToInt
			// numbers happened to match, because Java enum equality compares identity.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_PLUS_EVALUATION_WARNING.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_REMOTE_SESSION_DETECTED']"
		[Register ("SK_ERROR_REMOTE_SESSION_DETECTED")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorRemoteSessionDetected {
			// The property returns the constant's wrapper and nothing more. It performs no check
			// on the running system and holds no state besides that reference.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_REMOTE_SESSION_DETECTED.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_REQUIRED_SERVER_VALIDATION_FAILED']"
		[Register ("SK_ERROR_REQUIRED_SERVER_VALIDATION_FAILED")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorRequiredServerValidationFailed {
			// When matching a code returned by a Java call, read this property once, outside
			// loops, and compare with Equals; this avoids a field read per comparison.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_REQUIRED_SERVER_VALIDATION_FAILED.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_SESSION_VERIFICATION_FAILED']"
		[Register ("SK_ERROR_SESSION_VERIFICATION_FAILED")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorSessionVerificationFailed {
			// The getter runs synchronously on the calling thread and returns only after the JNI
			// field read and the wrapping have finished.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_SESSION_VERIFICATION_FAILED.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_SIGNING_FAILED']"
		[Register ("SK_ERROR_SIGNING_FAILED")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorSigningFailed {
			// If the Java field is renamed, only this string and the Register attribute need
			// updating. The managed property name may stay the same so callers keep compiling.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_SIGNING_FAILED.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_SSL_CERTIFICATE_EXPORT_FAILED']"
		[Register ("SK_ERROR_SSL_CERTIFICATE_EXPORT_FAILED")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorSslCertificateExportFailed {
			// The value is created on the Java side and the managed side only wraps it. Two
			// processes or two runs give no guarantee about ToInt beyond what the Java enum
			// defines.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_SSL_CERTIFICATE_EXPORT_FAILED.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_SSL_CERTIFICATE_UNAVAILABLE']"
		[Register ("SK_ERROR_SSL_CERTIFICATE_UNAVAILABLE")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorSslCertificateUnavailable {
			// Name() on this value returns "SK_ERROR_SSL_CERTIFICATE_UNAVAILABLE". That is the
			// text to pass to ValueOf, not "SkErrorSslCertificateUnavailable".
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_SSL_CERTIFICATE_UNAVAILABLE.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_SSL_FAILED']"
		[Register ("SK_ERROR_SSL_FAILED")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorSslFailed {
			// Reading this property twice may return the same managed peer or two wrappers of the
			// same Java object. Either way Equals is true, so code should not depend on reference
			// equality of the wrappers.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_SSL_FAILED.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_STRING_CONVERSION_FAILED']"
		[Register ("SK_ERROR_STRING_CONVERSION_FAILED")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorStringConversionFailed {
			// Lookups of this name happen through JNI at run time, so tools that search managed
			// code for string usage will only find the quoted Java name, not a symbol.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_STRING_CONVERSION_FAILED.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_SYSTEM_TIME_INVALID']"
		[Register ("SK_ERROR_SYSTEM_TIME_INVALID")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorSystemTimeInvalid {
			// A caller that needs several of these values can read them once into locals or a
			// dictionary keyed by ToInt(), rather than reading each property per use.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_SYSTEM_TIME_INVALID.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_SYSTEM_TIME_VERIFICATION_FAILED']"
		[Register ("SK_ERROR_SYSTEM_TIME_VERIFICATION_FAILED")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorSystemTimeVerificationFailed {
			// Every property below also ends in the same descriptor. Only the part before the dot
			// differs, and that part alone selects the Java field.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_SYSTEM_TIME_VERIFICATION_FAILED.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_TRIGGER_CODE_EVENT_DATA_INVALID']"
		[Register ("SK_ERROR_TRIGGER_CODE_EVENT_DATA_INVALID")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorTriggerCodeEventDataInvalid {
			// This getter is independent of the Java enum's methods. It reads the field directly
			// and never calls valueOf or values.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_TRIGGER_CODE_EVENT_DATA_INVALID.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_TRIGGER_CODE_INVALID']"
		[Register ("SK_ERROR_TRIGGER_CODE_INVALID")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorTriggerCodeInvalid {
			// When the Java field holds an object, TransferLocalRef ensures its local reference is
			// freed even though the managed wrapper outlives this call.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_TRIGGER_CODE_INVALID.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_UNSUPPORTED_OS']"
		[Register ("SK_ERROR_UNSUPPORTED_OS")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorUnsupportedOs {
			// Use Equals or ToInt to test a returned code against this one; do not compare Name()
			// strings when the code may be null.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_UNSUPPORTED_OS.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_VERIFICATION_FAILED']"
		[Register ("SK_ERROR_VERIFICATION_FAILED")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorVerificationFailed {
			// For diagnostics, Name() on the returned value gives the exact Java identifier, which
			// matches the string inside this getter before the dot.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_VERIFICATION_FAILED.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_VIRTUAL_MACHINE_DETECTED']"
		[Register ("SK_ERROR_VIRTUAL_MACHINE_DETECTED")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorVirtualMachineDetected {
			// Because the class is sealed and its constructor internal, a value equal to this one
			// can come only from this property, FromInt, ValueOf or Values.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_VIRTUAL_MACHINE_DETECTED.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_WEBSERVICE_CALL_FAILED']"
		[Register ("SK_ERROR_WEBSERVICE_CALL_FAILED")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorWebserviceCallFailed {
			// The JNI read happens on every access, so in hot paths this property costs more than
			// reading a C# enum constant.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_WEBSERVICE_CALL_FAILED.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_WEBSERVICE_INVALID_CONFIGURATION']"
		[Register ("SK_ERROR_WEBSERVICE_INVALID_CONFIGURATION")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorWebserviceInvalidConfiguration {
			// The wrapper keeps referring to the same Java constant for its whole lifetime; its
			// identity does not depend on when or how often the property is read.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_WEBSERVICE_INVALID_CONFIGURATION.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_WEBSERVICE_RETURNED_FAILURE']"
		[Register ("SK_ERROR_WEBSERVICE_RETURNED_FAILURE")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorWebserviceReturnedFailure {
			// Dispose is rarely needed for these wrappers. They refer to long-lived Java
			// constants, and disposing one may affect other holders of the same peer.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_WEBSERVICE_RETURNED_FAILURE.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_XML_NODE_MISSING']"
		[Register ("SK_ERROR_XML_NODE_MISSING")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorXmlNodeMissing {
			// A missing field surfaces on the first read of this property, not when the class
			// loads. Reading all properties once at startup is a quick way to surface such
			// mismatches.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_XML_NODE_MISSING.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/field[@name='SK_ERROR_XML_PARSER_FAILED']"
		[Register ("SK_ERROR_XML_PARSER_FAILED")]
		public static global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SkErrorXmlParserFailed {
			// This is the last constant property. The members after it expose the Java class
			// handle and the Java enum's static and instance methods.
			get { return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (_members.StaticFields.GetObjectValue ("SK_ERROR_XML_PARSER_FAILED.Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		/// <summary>
		/// Raw jclass handle of this Java class, taken from the shared table. It is the same handle
		/// ThresholdClass returns and is meant for code in this assembly that issues JNI calls
		/// directly. The handle stays owned by _members, so callers must not delete it.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Together with ThresholdType, tells the base Java.Lang.Object plumbing which Java class
		/// and managed type this binding stands for. Because the class is sealed, an instance's
		/// runtime type always equals ThresholdType.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Gives the managed type recorded in _members, which is typeof(SK_ResultCode).
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wrappers are created only through this constructor: GetObject and GetArray call it with
		/// a handle and an ownership mode, and with TransferLocalRef the base class takes over the
		/// local reference. Being internal, it keeps outside code from creating new instances, so
		/// values must come from the properties or the static methods.
		/// </summary>
		internal SK_ResultCode (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/method[@name='fromInt' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("fromInt", "(I)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode FromInt (int p0)
		{
			// The method id is the Java method name, a dot, then its JNI signature. (I) means one
			// int parameter, and the part after it is the return type, this enum class.
			const string __id = "fromInt.(I)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;";
			try {
				// Reserves one argument slot on the stack, in parameter order. The memory lives
				// until the method returns, which covers the synchronous JNI call, and this is why
				// the method is marked unsafe.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The int is passed by value and creates no JNI reference, which is why the
				// finally block has nothing to release.
				__args [0] = new JniArgumentValue (p0);
				// Calls the static Java method through the cached method ID. Any exception thrown
				// by the Java fromInt propagates to the caller as a managed exception.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// If Java returns null, the handle is zero and GetObject returns null. Callers
				// passing an int that may match no constant should check the result.
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/method[@name='toInt' and count(parameter)=0]"
		[Register ("toInt", "()I", "")]
		public unsafe int ToInt ()
		{
			const string __id = "toInt.()I";
				// Dispatches the call virtually on the Java object behind this wrapper, with null
				// arguments because the method takes none. Do not call it on a disposed wrapper,
				// which no longer holds a valid handle.
				var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
				// The Java int comes back unchanged. What number each constant has is defined only
				// on the Java side.
				return __rm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode ValueOf (string p0)
		{
			// (Ljava/lang/String;) means one java.lang.String parameter, and the result is this
			// enum class.
			const string __id = "valueOf.(Ljava/lang/String;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;";
			// Copies the managed string into a new Java string and returns a local reference to
			// it. That reference is owned here, which is why the call is wrapped in try/finally.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Passes the Java string reference, not the managed string, as the single
				// argument.
				__args [0] = new JniArgumentValue (native_p0);
				// Java valueOf matches the constant name exactly and is case-sensitive.
				// "SK_ERROR_NONE" matches, but "SkErrorNone" or "sk_error_none" do not; an unknown
				// name makes Java throw IllegalArgumentException, which reaches the caller as an
				// exception.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// Wraps the returned constant the same way the properties do, reusing an existing
				// peer when there is one.
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Runs both on success and when the Java call throws, so the temporary Java string
				// is always released. The returned wrapper never refers to that string, so freeing
				// it here cannot affect the result.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='SK_ResultCode']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode[] Values ()
		{
			// The return descriptor starts with "[", meaning an array of this enum class rather
			// than a single value.
			const string __id = "values.()[Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;";
				// Passes a null argument pointer because values() takes no parameters.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				// GetArray builds a new managed array and wraps each element, reusing existing
				// peers where present, then releases the Java array reference because of
				// TransferLocalRef. The order follows the Java array, which for values() is
				// declaration order. Each call allocates a new array and crosses JNI for every
				// element, so cache the result if it is needed often.
				return (global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode));
		}

	}
}
