// Stand-in for the vendor's cloud account server: accounts, groups and file records (1 = device
// configuration, 2 = cal check) with their files, kept in a local folder ($DALTANOR_CLOUD, else
// $DALTANOR_HOME/cloud) as accounts.json, groups.json, records.json and files/<id>.<ext>. It starts
// with no account; every call checks the licence ID and password. Replies are the JSON the app parses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DaltaNor.Stubs.Cloud
{
	public class Account
	{
		public string license_id, password, email, company_name = "";
		/// <summary>"Active" or "Inactive"; an Active one ends after subscription_end (yyyy-MM-dd, empty = no end).</summary>
		public string subscription = "Active", subscription_end = "";
		public string group_id = "";
		public bool enabled = true;
	}

	public class Group
	{
		public string group_id, group_name, admin_id;
		public List<string> members = new List<string>(), requests = new List<string>(), invitations = new List<string>();
	}

	public class Record
	{
		public string id, license_id, tag, model, date, long_tag, file_name, notes, caltype, signature;
		public byte file_type;
	}

	public static class CloudServer
	{
		static readonly object _lock = new object();
		static readonly string[] _exts = { "txt", "pdf", "dc", "jpg", "png" };

		public static string Root
		{
			get
			{
				string root = Environment.GetEnvironmentVariable("DALTANOR_CLOUD");
				if (string.IsNullOrEmpty(root))
				{
					string home = Environment.GetEnvironmentVariable("DALTANOR_HOME");
					if (string.IsNullOrEmpty(home))
						home = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "DaltaNor");
					root = Path.Combine(home, "cloud");
				}
				Directory.CreateDirectory(Path.Combine(root, "files"));
				return root;
			}
		}

		/// <summary>Adds (or replaces) an account; tests and tries use it to sign up.</summary>
		public static void AddAccount(string licenseId, string password, string email, bool subscribed = true) => Run(d =>
		{
			d.Accounts.RemoveAll(a => a.license_id == licenseId);
			d.Accounts.Add(new Account { license_id = licenseId, password = password, email = email, subscription = subscribed ? "Active" : "Inactive" });
			return "";
		});

		class Data
		{
			public List<Account> Accounts = Load<Account>("accounts.json");
			public List<Group> Groups = Load<Group>("groups.json");
			public List<Record> Records = Load<Record>("records.json");

			static List<T> Load<T>(string name)
			{
				string path = Path.Combine(Root, name);
				return File.Exists(path) ? JsonConvert.DeserializeObject<List<T>>(File.ReadAllText(path)) : new List<T>();
			}

			public void Save()
			{
				File.WriteAllText(Path.Combine(Root, "accounts.json"), JsonConvert.SerializeObject(Accounts, Formatting.Indented));
				File.WriteAllText(Path.Combine(Root, "groups.json"), JsonConvert.SerializeObject(Groups, Formatting.Indented));
				File.WriteAllText(Path.Combine(Root, "records.json"), JsonConvert.SerializeObject(Records, Formatting.Indented));
			}

			public Account Login(string id, string pw) => Accounts.FirstOrDefault(a => a.license_id == id && a.password == pw);
			public Account User(string id) => Accounts.FirstOrDefault(a => a.license_id == id);
			public Group GroupOf(Account a) => Groups.FirstOrDefault(g => g.group_id == a.group_id && a.group_id != "");
			public Group AdminGroup(Account a) => Groups.FirstOrDefault(g => g.admin_id == a.license_id);
			public string NextId(IEnumerable<string> ids) => (ids.Select(i => int.TryParse(i, out int n) ? n : 0).DefaultIfEmpty(0).Max() + 1).ToString();
		}

		static string Run(Func<Data, string> call)
		{
			lock (_lock)
			{
				var data = new Data();
				string reply = call(data);
				data.Save();
				return reply;
			}
		}

		static string FilePath(string id, string ext) => Path.Combine(Root, "files", id + "." + ext);

		static bool Active(Account a) => a.subscription == "Active" && (string.IsNullOrEmpty(a.subscription_end) || string.CompareOrdinal(a.subscription_end, DateTime.Today.ToString("yyyy-MM-dd")) >= 0);

		/// <summary>Full rights: an active subscription, and enabled by the admin when in a group.</summary>
		static bool FullRights(Account a) => Active(a) && (a.group_id == "" || a.enabled);

		static string Ok(object data) => new JObject { ["errors"] = new JArray(), ["data"] = JToken.FromObject(data) }.ToString(Formatting.None);

		/// <summary>The server's error reply: the message in "errors", followed by "data" (the app cuts the message out between `errors":[` and `],`).</summary>
		static string Error(string message) => new JObject { ["errors"] = new JArray(message), ["data"] = new JArray() }.ToString(Formatting.None);

		static string UserJson(Data d, Account a) => new JObject
		{
			["license_id"] = a.license_id,
			["email"] = a.email,
			["company_name"] = a.company_name,
			["cloud"] = Active(a) ? "Active" : "Inactive",
			["cloud_expiration"] = string.IsNullOrEmpty(a.subscription_end) ? "0000-00-00" : a.subscription_end,
			["group_id"] = a.group_id,
			["enabled"] = a.enabled ? "yes" : "no",
			["is_admin"] = d.AdminGroup(a) != null ? "yes" : "no",
			["full_rights"] = FullRights(a),
			["device_configs"] = Count(d, a, 1),
			["calchecks"] = Count(d, a, 2),
			["join_request"] = new JArray(d.Groups.Where(g => g.requests.Contains(a.license_id)).Select(g => g.group_id)),
			["group_request"] = new JArray(d.Groups.Where(g => g.invitations.Contains(a.license_id)).Select(g => g.group_id))
		}.ToString(Formatting.None);

		static string Count(Data d, Account a, byte fileType) => d.Records.Count(r => r.license_id == a.license_id && r.file_type == fileType).ToString();

		static JObject Member(Data d, Account a) => new JObject
		{
			["license_id"] = a.license_id, ["email"] = a.email, ["device_configs"] = Count(d, a, 1), ["trends"] = "0", ["calchecks"] = Count(d, a, 2)
		};

		static JObject GroupJson(Data d, Group g) => new JObject
		{
			["group_id"] = g.group_id,
			["group_name"] = g.group_name,
			["admin_email"] = d.User(g.admin_id)?.email,
			["admin_id"] = g.admin_id,
			["members"] = new JArray(g.members.Select(d.User).Where(a => a != null).Select(a => Member(d, a)))
		};

		static string IdKey(byte fileType) => fileType == 2 ? "calcheck_id" : "config_id";

		/// <summary>A record as the add reply gives it, or as a list row (listed) with its owner, trend flag and the files it holds.</summary>
		static JObject RecordJson(Record r, bool listed)
		{
			var o = new JObject
			{
				[IdKey(r.file_type)] = r.id, ["license_id"] = r.license_id, ["tag"] = r.tag, ["model"] = r.model,
				["date"] = r.date, ["long_tag"] = r.long_tag, ["file_name"] = r.file_name, ["notes"] = r.notes
			};
			if (r.file_type == 2)
			{
				o["caltype"] = r.caltype;
				o["signature"] = r.signature;
			}
			if (!listed)
				return o;
			o["user_id"] = r.license_id;
			if (r.file_type != 2)
				o["trend_data"] = false;
			o["file_types"] = new JObject(_exts.Select(e => new JProperty(e, File.Exists(FilePath(r.id, e)))));
			return o;
		}

		/// <summary>A record the caller may read: their own, or a fellow group member's while the caller has full rights.</summary>
		static Record Visible(Data d, Account a, string recordId, byte fileType)
		{
			var r = d.Records.FirstOrDefault(x => x.id == recordId && x.file_type == fileType);
			return r != null && (r.license_id == a.license_id || FullRights(a) && a.group_id != "" && d.User(r.license_id)?.group_id == a.group_id) ? r : null;
		}

		static Record Own(Data d, Account a, string recordId, byte fileType) => d.Records.FirstOrDefault(x => x.id == recordId && x.file_type == fileType && x.license_id == a.license_id);

		#region users and files

		/// <summary>"0" when the licence ID or password is wrong.</summary>
		public static string GetUser(string id, string pw) => Run(d => d.Login(id, pw) is Account a ? UserJson(d, a) : "0");

		public static string GetUserByID(string id, string pw, string userId) => Run(d =>
		{
			var a = d.Login(id, pw);
			var u = d.User(userId);
			return a != null && u != null && (u == a || a.group_id != "" && u.group_id == a.group_id) ? UserJson(d, u) : "0";
		});

		public static string UpdateEmail(string id, string pw, string email) => Run(d =>
		{
			var a = d.Login(id, pw);
			if (a == null)
				return Error("Login failed");
			a.email = email;
			return UserJson(d, a);
		});

		/// <summary>The owner's records of that type, for the owner or a fellow group member; "0" on a failed login.</summary>
		public static string GetFileList(string id, string pw, string ownerId, byte fileType) => Run(d =>
		{
			var a = d.Login(id, pw);
			if (a == null)
				return "0";
			return new JArray(d.Records.Where(r => r.license_id == ownerId && r.file_type == fileType && Visible(d, a, r.id, fileType) != null).Select(r => RecordJson(r, true))).ToString(Formatting.None);
		});

		/// <summary>The caller's group's members, the caller too; "[]" outside a group.</summary>
		public static string GetGroupMembers(string id, string pw) => Run(d =>
		{
			var a = d.Login(id, pw);
			if (a == null)
				return "0";
			var g = d.GroupOf(a);
			return g == null ? "[]" : ((JArray)GroupJson(d, g)["members"]).ToString(Formatting.None);
		});

		public static string AddFile(string id, string pw, string tag, string model, string deviceId, string fileName, string notes, string date, string calType, string signature, byte fileType) => Run(d =>
		{
			var a = d.Login(id, pw);
			if (a == null)
				return "0";
			if (!FullRights(a))
				return "Cloud subscription not active";
			var r = new Record
			{
				id = d.NextId(d.Records.Select(x => x.id)), file_type = fileType, license_id = a.license_id, tag = tag, model = model,
				date = date != null && date.Contains(' ') ? date : date + " 00:00:00", long_tag = deviceId, file_name = fileName, notes = notes, caltype = calType, signature = signature
			};
			d.Records.Add(r);
			return RecordJson(r, false).ToString(Formatting.None);
		});

		/// <summary>Stores the local file under the record, by the file's extension.</summary>
		public static bool SendFile(string id, string pw, string localFile, string recordId, byte fileType)
		{
			lock (_lock)
			{
				var d = new Data();
				var a = d.Login(id, pw);
				if (a == null || Own(d, a, recordId, fileType) == null || !File.Exists(localFile))
					return false;
				File.Copy(localFile, FilePath(recordId, Path.GetExtension(localFile).TrimStart('.')), true);
				return true;
			}
		}

		/// <summary>Writes the record's file to localBase + "." + ext.</summary>
		public static bool GetFile(string id, string pw, string localBase, string recordId, string ext, byte fileType)
		{
			lock (_lock)
			{
				var d = new Data();
				var a = d.Login(id, pw);
				if (a == null || Visible(d, a, recordId, fileType) == null || !File.Exists(FilePath(recordId, ext)))
					return false;
				Directory.CreateDirectory(Path.GetDirectoryName(localBase + "." + ext));
				File.Copy(FilePath(recordId, ext), localBase + "." + ext, true);
				return true;
			}
		}

		/// <summary>The reply names the record's id on success.</summary>
		public static string DeleteFile(string id, string pw, string recordId, string ext, byte fileType) => Run(d =>
		{
			var a = d.Login(id, pw);
			if (a == null)
				return "0";
			if (Own(d, a, recordId, fileType) == null)
				return Error("Record not found");
			File.Delete(FilePath(recordId, ext));
			return Ok(new JObject { [IdKey(fileType)] = recordId, ["file_type"] = ext });
		});

		/// <summary>"Config Deleted" or "CalCheck Deleted" on success.</summary>
		public static string DeleteRecord(string id, string pw, string recordId, byte fileType) => Run(d =>
		{
			var a = d.Login(id, pw);
			if (a == null)
				return "0";
			var r = Own(d, a, recordId, fileType);
			if (r == null)
				return Error("Record not found");
			d.Records.Remove(r);
			foreach (string ext in _exts)
				File.Delete(FilePath(recordId, ext));
			return Ok(fileType == 2 ? "CalCheck Deleted" : "Config Deleted");
		});

		#endregion

		#region groups

		/// <summary>The group with that id, else the groups whose admin has that e-mail.</summary>
		public static string GroupInfo(string id, string pw, string adminEmail, string groupId) => Run(d =>
		{
			if (d.Login(id, pw) == null)
				return Error("Login failed");
			var groups = d.Groups.Where(g => !string.IsNullOrEmpty(groupId) ? g.group_id == groupId : string.Equals(d.User(g.admin_id)?.email, adminEmail, StringComparison.OrdinalIgnoreCase)).ToList();
			return groups.Count == 0 ? Error("Group not found") : new JArray(groups.Select(g => GroupJson(d, g))).ToString(Formatting.None);
		});

		/// <summary>The caller's group (groupId may be empty or missing), for its members.</summary>
		public static string GroupAdminInfo(string id, string pw, string groupId) => Run(d =>
		{
			var a = d.Login(id, pw);
			if (a == null)
				return Error("Login failed");
			var g = d.GroupOf(a);
			return g == null || !string.IsNullOrEmpty(groupId) && groupId != g.group_id ? Error("Not a member of this group") : new JArray(GroupJson(d, g)).ToString(Formatting.None);
		});

		public static string GetPendingJoinRequests(string id, string pw) => Run(d =>
		{
			var a = d.Login(id, pw);
			var g = a == null ? null : d.AdminGroup(a);
			if (g == null)
				return Error("Not a group admin");
			return new JArray(g.requests.Select(d.User).Where(u => u != null).Select(u => new JObject
			{
				["request_id"] = g.group_id + "-" + u.license_id, ["license_id"] = u.license_id, ["email"] = u.email, ["group_id"] = g.group_id,
				["full_rights"] = FullRights(u), ["configurations_inuse"] = Count(d, u, 1), ["trends_inuse"] = "0", ["calchecks_inuse"] = Count(d, u, 2)
			})).ToString(Formatting.None);
		});

		/// <summary>The admin invites the account with that e-mail; the reply names the e-mail.</summary>
		public static string InviteMembership(string id, string pw, string email) => Run(d =>
		{
			var a = d.Login(id, pw);
			var g = a == null ? null : d.AdminGroup(a);
			var u = d.Accounts.FirstOrDefault(x => string.Equals(x.email, email, StringComparison.OrdinalIgnoreCase));
			if (g == null)
				return Error("Not a group admin");
			if (u == null || u.group_id != "")
				return Error("No user without a group has this address");
			if (!g.invitations.Contains(u.license_id))
				g.invitations.Add(u.license_id);
			return Ok(new JObject { ["email"] = u.email, ["group_id"] = g.group_id });
		});

		/// <summary>join "yes" creates the group groupName with the caller as admin; "no" asks to join the group of that name whose admin has that e-mail.</summary>
		public static string RequestGroupMembership(string id, string pw, string email, string groupName, string join) => Run(d =>
		{
			var a = d.Login(id, pw);
			if (a == null)
				return Error("Login failed");
			if (a.group_id != "")
				return Error("Already a member of a group");
			if (join == "yes")
			{
				var g = new Group { group_id = d.NextId(d.Groups.Select(x => x.group_id)), group_name = groupName, admin_id = a.license_id };
				g.members.Add(a.license_id);
				d.Groups.Add(g);
				a.group_id = g.group_id;
				a.enabled = true;
				return Ok("Group '" + groupName + "' Added");
			}
			var target = d.Groups.FirstOrDefault(g => g.group_name == groupName && string.Equals(d.User(g.admin_id)?.email, email, StringComparison.OrdinalIgnoreCase));
			if (target == null)
				return Error("Group not found");
			if (!target.requests.Contains(a.license_id))
				target.requests.Add(a.license_id);
			return Ok("Group Request Added");
		});

		/// <summary>The caller answers an admin's invitation; the reply names the caller.</summary>
		public static string AcceptMembership(string id, string pw, string groupId, string accept) => Run(d =>
		{
			var a = d.Login(id, pw);
			var g = d.Groups.FirstOrDefault(x => x.group_id == groupId);
			if (a == null || g == null || !g.invitations.Remove(a.license_id))
				return Error("No invitation from this group");
			if (accept == "yes")
			{
				g.members.Add(a.license_id);
				a.group_id = g.group_id;
				a.enabled = true;
			}
			return Ok(new JObject { ["license_id"] = a.license_id, ["group_id"] = g.group_id });
		});

		public static string LeaveGroup(string id, string pw) => Run(d =>
		{
			var a = d.Login(id, pw);
			var g = a == null ? null : d.GroupOf(a);
			if (g == null)
				return Error("Not a member of a group");
			if (g.admin_id == a.license_id)
				return Error("The group admin cannot leave the group");
			g.members.Remove(a.license_id);
			a.group_id = "";
			return Ok(new JArray());
		});

		/// <summary>The admin enables or disables a member's rights.</summary>
		public static string GroupLoginState(string id, string pw, string userId, bool enabled) => Run(d =>
		{
			var a = d.Login(id, pw);
			var g = a == null ? null : d.AdminGroup(a);
			if (g == null || !g.members.Contains(userId) || userId == a.license_id)
				return Error("Not a member of your group");
			d.User(userId).enabled = enabled;
			return Ok(new JObject { ["license_id"] = userId, ["enabled"] = enabled ? "yes" : "no" });
		});

		/// <summary>The admin answers a join request; the reply names the admin and the user.</summary>
		public static string AcceptUser(string id, string pw, string userId, string accept) => Run(d =>
		{
			var a = d.Login(id, pw);
			var g = a == null ? null : d.AdminGroup(a);
			var u = d.User(userId);
			if (g == null || u == null || !g.requests.Remove(userId))
				return Error("No request from this user");
			if (accept == "yes" && u.group_id == "")
			{
				g.members.Add(userId);
				u.group_id = g.group_id;
				u.enabled = true;
			}
			return Ok(new JObject { ["admin_id"] = a.license_id, ["license_id"] = userId, ["group_id"] = g.group_id });
		});

		/// <summary>The admin removes a member; the reply names the member.</summary>
		public static string DeleteUser(string id, string pw, string userId) => Run(d =>
		{
			var a = d.Login(id, pw);
			var g = a == null ? null : d.AdminGroup(a);
			if (g == null || userId == a.license_id || !g.members.Remove(userId))
				return Error("Not a member of your group");
			d.User(userId).group_id = "";
			return Ok(new JObject { ["license_id"] = userId });
		});

		#endregion
	}
}
