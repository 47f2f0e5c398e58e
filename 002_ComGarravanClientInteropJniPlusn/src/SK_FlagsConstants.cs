/*
 * Holds compile-time string and integer constants that mirror fields of a Java class, plus the JNI
 * plumbing to construct that class. Most of the integers are single bits, so they can be combined
 * with bitwise OR and tested with AND. Low values such as 1, 2 and 4 recur under different name
 * prefixes, so a number alone does not show which constant produced it. The constants are usable
 * without creating an instance.
 */
using System;
using Android.Runtime;

namespace Com.Garravan.Client.Interop.Jni.Plusnative
{
	[global::Android.Runtime.Register ("com/garravan/client/interop/jni/plusnative/SK_FlagsConstants", DoNotGenerateAcw=true)]
	public class SK_FlagsConstants : global::Java.Lang.Object {
		internal static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/garravan/client/interop/jni/plusnative/SK_FlagsConstants", typeof (SK_FlagsConstants));

		/// <summary>
		/// C# const values are copied into each calling assembly at build time, so a change here
		/// reaches callers only after they are rebuilt; the Register name ties each constant to the
		/// Java field of the same name.
		/// </summary>
		[global::Android.Runtime.Register ("SK_CONST_WEBSERVICE_ACTIVATEINSTALLATION_URL")]
		public const string SkConstWebserviceActivateinstallationUrl = (string) "secure.garravan.com/solo/webservices/XmlActivationService.asmx/ActivateInstallationLicenseFile";

		[global::Android.Runtime.Register ("SK_CONST_WEBSERVICE_CHECKINSESSION_URL")]
		public const string SkConstWebserviceCheckinsessionUrl = (string) "secure.garravan.com/solo/webservices/XmlNetworkFloatingService.asmx/CheckinSession";

		[global::Android.Runtime.Register ("SK_CONST_WEBSERVICE_CHECKINSTALLATION_URL")]
		public const string SkConstWebserviceCheckinstallationUrl = (string) "secure.garravan.com/solo/webservices/XmlActivationService.asmx/CheckInstallationStatus";

		[global::Android.Runtime.Register ("SK_CONST_WEBSERVICE_CHECKOUTSESSION_URL")]
		public const string SkConstWebserviceCheckoutsessionUrl = (string) "secure.garravan.com/solo/webservices/XmlNetworkFloatingService.asmx/CheckoutSession";

		[global::Android.Runtime.Register ("SK_CONST_WEBSERVICE_CLOSESESSION_URL")]
		public const string SkConstWebserviceClosesessionUrl = (string) "secure.garravan.com/solo/webservices/XmlNetworkFloatingService.asmx/CloseSession";

		[global::Android.Runtime.Register ("SK_CONST_WEBSERVICE_DEACTIVATEINSTALLATION_URL")]
		public const string SkConstWebserviceDeactivateinstallationUrl = (string) "secure.garravan.com/solo/webservices/XmlActivationService.asmx/DeactivateInstallation";

		[global::Android.Runtime.Register ("SK_CONST_WEBSERVICE_GETLICENSEFILE_URL")]
		public const string SkConstWebserviceGetlicensefileUrl = (string) "secure.garravan.com/solo/webservices/XmlLicenseFileService.asmx/GetLicenseFile";

		/// <summary>
		/// Only this string carries a scheme prefix; the other web service strings begin at the
		/// host name.
		/// </summary>
		[global::Android.Runtime.Register ("SK_CONST_WEBSERVICE_MANUALREQUEST_URL")]
		public const string SkConstWebserviceManualrequestUrl = (string) "https://secure.garravan.com/solo/customers/ManualRequest.aspx";

		[global::Android.Runtime.Register ("SK_CONST_WEBSERVICE_OPENSESSION_URL")]
		public const string SkConstWebserviceOpensessionUrl = (string) "secure.garravan.com/solo/webservices/XmlNetworkFloatingService.asmx/OpenSession";

		[global::Android.Runtime.Register ("SK_CONST_WEBSERVICE_POLLSESSION_URL")]
		public const string SkConstWebservicePollsessionUrl = (string) "secure.garravan.com/solo/webservices/XmlNetworkFloatingService.asmx/PollSession";

		/// <summary>
		/// 1048576 is 1 &lt;&lt; 20.
		/// </summary>
		[global::Android.Runtime.Register ("SK_FLAGS_32BIT_PATHS")]
		public const int SkFlags32bitPaths = (int) 1048576;

		/// <summary>
		/// The four APICONTEXTDISPOSE values 1, 2, 4 and 8 are distinct bits, so any mix can be
		/// ORed; for example, Shutdown | CurlNocleanup gives 1 + 4 = 5.
		/// </summary>
		[global::Android.Runtime.Register ("SK_FLAGS_APICONTEXTDISPOSE_CRYTPO_NOCLEANUP")]
		public const int SkFlagsApicontextdisposeCrytpoNocleanup = (int) 2;

		[global::Android.Runtime.Register ("SK_FLAGS_APICONTEXTDISPOSE_CURL_NOCLEANUP")]
		public const int SkFlagsApicontextdisposeCurlNocleanup = (int) 4;

		[global::Android.Runtime.Register ("SK_FLAGS_APICONTEXTDISPOSE_SHUTDOWN")]
		public const int SkFlagsApicontextdisposeShutdown = (int) 1;

		[global::Android.Runtime.Register ("SK_FLAGS_APICONTEXTDISPOSE_XML2_NOCLEANUP")]
		public const int SkFlagsApicontextdisposeXml2Nocleanup = (int) 8;

		/// <summary>
		/// Shares the value 4 with SkFlagsApicontextdisposeCurlNocleanup, so a bit test alone
		/// cannot tell the two apart.
		/// </summary>
		[global::Android.Runtime.Register ("SK_FLAGS_DATETIME_TIME_AT_MIDNIGHT")]
		public const int SkFlagsDatetimeTimeAtMidnight = (int) 4;

		/// <summary>
		/// Same value, 2097152 (1 &lt;&lt; 21), as SkFlagsStringCultureUseCurrent.
		/// </summary>
		[global::Android.Runtime.Register ("SK_FLAGS_DISABLE_WMI")]
		public const int SkFlagsDisableWmi = (int) 2097152;

		/// <summary>
		/// -2147483648 is int.MinValue, the sign bit (1 &lt;&lt; 31). ORing it in makes the whole
		/// flags word negative, so test it with (flags &amp; SkFlagsExplicitOnly) != 0 and not with
		/// flags &gt; 0.
		/// </summary>
		[global::Android.Runtime.Register ("SK_FLAGS_EXPLICIT_ONLY")]
		public const int SkFlagsExplicitOnly = (int) -2147483648;

		[global::Android.Runtime.Register ("SK_FLAGS_NETWORK_SEMAPHORE_NOCLEANUPTHREAD")]
		public const int SkFlagsNetworkSemaphoreNocleanupthread = (int) 2;

		[global::Android.Runtime.Register ("SK_FLAGS_NETWORK_SEMAPHORE_SKIPLOCKATTEMPT")]
		public const int SkFlagsNetworkSemaphoreSkiplockattempt = (int) 1;

		/// <summary>
		/// Because the value is zero, (flags &amp; SkFlagsNone) is always zero; use flags ==
		/// SkFlagsNone to check that no flag is set.
		/// </summary>
		[global::Android.Runtime.Register ("SK_FLAGS_NONE")]
		public const int SkFlagsNone = (int) 0;

		[global::Android.Runtime.Register ("SK_FLAGS_PERMISSIONS_ALLOWEXECUTE")]
		public const int SkFlagsPermissionsAllowexecute = (int) 2;

		[global::Android.Runtime.Register ("SK_FLAGS_PERMISSIONS_FOLDERINHERIT")]
		public const int SkFlagsPermissionsFolderinherit = (int) 1;

		[global::Android.Runtime.Register ("SK_FLAGS_PERMISSIONS_NEVER_AUTO_SET")]
		public const int SkFlagsPermissionsNeverAutoSet = (int) 4194304;

		/// <summary>
		/// 786432 is 262144 | 524288, so it holds the SkFlagsUseSsl bit plus bit 19. (flags &amp;
		/// SkFlagsRequireSsl) != 0 is already true when only SkFlagsUseSsl is set, so test for both
		/// bits with (flags &amp; SkFlagsRequireSsl) == SkFlagsRequireSsl.
		/// </summary>
		[global::Android.Runtime.Register ("SK_FLAGS_REQUIRE_SSL")]
		public const int SkFlagsRequireSsl = (int) 786432;

		/// <summary>
		/// The three reserved values are bits 28, 29 and 30, directly below the sign bit used by
		/// SkFlagsExplicitOnly.
		/// </summary>
		[global::Android.Runtime.Register ("SK_FLAGS_RESERVED_01")]
		public const int SkFlagsReserved01 = (int) 268435456;

		[global::Android.Runtime.Register ("SK_FLAGS_RESERVED_02")]
		public const int SkFlagsReserved02 = (int) 536870912;

		[global::Android.Runtime.Register ("SK_FLAGS_RESERVED_03")]
		public const int SkFlagsReserved03 = (int) 1073741824;

		[global::Android.Runtime.Register ("SK_FLAGS_STRING_CULTURE_USE_CURRENT")]
		public const int SkFlagsStringCultureUseCurrent = (int) 2097152;

		[global::Android.Runtime.Register ("SK_FLAGS_SYSTEMIDENTIFIER_HARDDISKVOLUMESERIALS_LEGACYOSX")]
		public const int SkFlagsSystemidentifierHarddiskvolumeserialsLegacyosx = (int) 1;

		/// <summary>
		/// SkFlagsUseEncryption, SkFlagsUseSignature and SkFlagsUseSsl are bits 16, 17 and 18; all
		/// three together give 65536 + 131072 + 262144 = 458752.
		/// </summary>
		[global::Android.Runtime.Register ("SK_FLAGS_USE_ENCRYPTION")]
		public const int SkFlagsUseEncryption = (int) 65536;

		[global::Android.Runtime.Register ("SK_FLAGS_USE_SIGNATURE")]
		public const int SkFlagsUseSignature = (int) 131072;

		[global::Android.Runtime.Register ("SK_FLAGS_USE_SSL")]
		public const int SkFlagsUseSsl = (int) 262144;

		[global::Android.Runtime.Register ("SK_FLAGS_WEBSERVICE_RAW_RESULT")]
		public const int SkFlagsWebserviceRawResult = (int) 256;

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The runtime uses this to wrap an existing Java object, and because the class is not
		/// sealed, subclasses can call it too.
		/// </summary>
		protected SK_FlagsConstants (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe SK_FlagsConstants () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle is already set when Java constructed the object and activated this managed
			// peer; returning here keeps that object instead of creating a second one.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// StartCreateInstance allocates the Java object for the runtime type, which may be
				// a managed subclass. SetHandle then registers the peer, so callbacks that run
				// during FinishCreateInstance, which invokes the ()V constructor, find this
				// managed object.
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

	}
}
