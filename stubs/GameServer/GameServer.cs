// Stand-in of the game's server: answers the wb/*.php requests the scripts make and serves the data
// tables, on HttpListener at 127.0.0.1. It keeps its members in the file named by its settings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GameServerStandIn
{
    public class ServerSettings
    {
        public int Port;
        public string MinVersion = "1.0.0";
        public string LatestVersion = "1.0.0";
        public HashSet<string> BannedDevices = new HashSet<string>();
        public HashSet<int> BannedMembers = new HashSet<int>();
        public string Notice = "";
        public string CouponFile = Path.Combine(AppContext.BaseDirectory, "coupons.txt");
        public string StoreFile;
        public string DataDir = Path.Combine(AppContext.BaseDirectory, "data");

        // GS_PORT, GS_MIN_VERSION, GS_LATEST_VERSION, GS_BAN_DEVICES and GS_BAN_MEMBERS (comma lists),
        // GS_NOTICE, GS_COUPONS, GS_STORE, GS_DATA.
        public static ServerSettings FromEnvironment()
        {
            ServerSettings s = new ServerSettings();
            string Get(string name) { return Environment.GetEnvironmentVariable(name); }
            if (int.TryParse(Get("GS_PORT"), out int port)) s.Port = port;
            s.MinVersion = Get("GS_MIN_VERSION") ?? s.MinVersion;
            s.LatestVersion = Get("GS_LATEST_VERSION") ?? s.LatestVersion;
            foreach (string d in (Get("GS_BAN_DEVICES") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries)) s.BannedDevices.Add(d.Trim());
            foreach (string m in (Get("GS_BAN_MEMBERS") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries)) s.BannedMembers.Add(int.Parse(m));
            s.Notice = Get("GS_NOTICE") ?? s.Notice;
            s.CouponFile = Get("GS_COUPONS") ?? s.CouponFile;
            s.StoreFile = Get("GS_STORE");
            s.DataDir = Get("GS_DATA") ?? s.DataDir;
            return s;
        }
    }

    public class Member
    {
        public int No { get; set; }
        public string Device { get; set; }
        public string Token { get; set; }
        public Dictionary<string, string> Saved { get; set; } = new Dictionary<string, string>();
        public List<string> UsedCoupons { get; set; } = new List<string>();
    }

    public class GameServer : IDisposable
    {
        private readonly ServerSettings settings;
        private readonly HttpListener listener = new HttpListener();
        private readonly object gate = new object();
        private List<Member> members = new List<Member>();
        private Thread thread;

        public int Port { get; private set; }
        public IReadOnlyList<Member> Members { get { lock (gate) return members.ToList(); } }

        public GameServer(ServerSettings settings)
        {
            this.settings = settings;
            if (settings.StoreFile != null && File.Exists(settings.StoreFile))
                members = JsonSerializer.Deserialize<List<Member>>(File.ReadAllText(settings.StoreFile));
        }

        public void Start()
        {
            Port = settings.Port != 0 ? settings.Port : FreePort();
            listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
        }

        private static int FreePort()
        {
            var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Dispose()
        {
            if (listener.IsListening) listener.Stop();
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                int status = 200;
                string answer;
                try { answer = Answer(context.Request, ref status); }
                catch (Exception e) { status = 500; answer = e.Message; }
                byte[] body = Encoding.UTF8.GetBytes(answer);
                context.Response.StatusCode = status;
                context.Response.ContentType = "text/plain; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        private string Answer(HttpListenerRequest request, ref int status)
        {
            string path = request.Url.AbsolutePath.TrimStart('/');
            if (path.StartsWith("wb/data/"))
            {
                string file = Path.Combine(settings.DataDir, Path.GetFileName(path));
                if (File.Exists(file)) return File.ReadAllText(file);
                status = 404;
                return string.Empty;
            }
            Dictionary<string, string> form = ReadForm(request);
            lock (gate)
            {
                switch (path)
                {
                    case "wb/auth_30.php": return Auth(form);
                    case "wb/member.php": return MemberData(form);
                    case "wb/mask.save.php":
                    case "wb/point.save.php":
                    case "wb/skill.save.php":
                    case "wb/buy.cash.php": return Save(form);
                    case "wb/stage.clear.php": return StageClear(form);
                    case "wb/clear.data.php": return ClearData(form);
                    case "wb/coupon.php": return Coupon(form);
                }
            }
            status = 404;
            return string.Empty;
        }

        // Form fields; a key sent twice keeps its last value.
        private static Dictionary<string, string> ReadForm(HttpListenerRequest request)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            if (!request.HasEntityBody) return form;
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = pair.Split('=', 2);
                form[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : string.Empty;
            }
            return form;
        }

        private static string Field(Dictionary<string, string> form, string key)
        {
            return form.TryGetValue(key, out string v) ? v : string.Empty;
        }

        private void Persist()
        {
            if (settings.StoreFile != null) File.WriteAllText(settings.StoreFile, JsonSerializer.Serialize(members));
        }

        private int Rank(Member member, string key)
        {
            long Value(Member m) { return m.Saved.TryGetValue(key, out string v) && long.TryParse(v, out long n) ? n : 0; }
            long own = Value(member);
            return 1 + members.Count(m => Value(m) > own);
        }

        private string Auth(Dictionary<string, string> form)
        {
            string device = Field(form, "DEVICE_ID");
            Member member = members.FirstOrDefault(m => m.Device == device);
            if (member == null)
            {
                member = new Member { No = members.Count == 0 ? 1 : members.Max(m => m.No) + 1, Device = device };
                members.Add(member);
            }
            member.Token = Guid.NewGuid().ToString("N");
            Persist();
            string state = string.Empty;
            if (Version.TryParse(Field(form, "VERSION"), out Version version))
            {
                if (version < Version.Parse(settings.MinVersion)) state = "force_update";
                else if (version < Version.Parse(settings.LatestVersion)) state = "need_update";
            }
            var auth = new
            {
                mb_no = member.No,
                time = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                token = member.Token,
                reset = false,
                version_state = state,
                challenge_rank = Rank(member, "CHALLENGE_BEST_LEVEL"),
                story_rank = Rank(member, "STORY_SCORE"),
                error_msg = string.Empty,
            };
            return JsonSerializer.Serialize(auth) + (member.Saved.Count > 0 ? "/old" : string.Empty);
        }

        private Member Find(Dictionary<string, string> form)
        {
            int.TryParse(Field(form, "MEMBER_NO"), out int no);
            return members.FirstOrDefault(m => m.No == no);
        }

        private Member Authorized(Dictionary<string, string> form)
        {
            Member member = Find(form);
            return member != null && member.Token == Field(form, "TOKEN") ? member : null;
        }

        private string MemberData(Dictionary<string, string> form)
        {
            Member member = Find(form);
            if (member == null) return JsonSerializer.Serialize(new { error_msg = "no such member" });
            string Saved(string key, string fallback) { return member.Saved.TryGetValue(key, out string v) ? v : fallback; }
            int SavedInt(string key, int fallback) { return int.TryParse(Saved(key, null), out int v) ? v : fallback; }
            bool banned = settings.BannedDevices.Contains(Field(form, "DEVICE_ID")) || settings.BannedDevices.Contains(member.Device) || settings.BannedMembers.Contains(member.No);
            var data = new
            {
                coin = Saved("REMAIN_COIN", "200"),
                point = SavedInt("REMAIN_POINT", 0),
                score = Saved("STORY_SCORE", "0"),
                exp = Saved("CURRENT_EXP", "0"),
                cash = SavedInt("REMAIN_CASH", 0),
                challenge_best_level = SavedInt("CHALLENGE_BEST_LEVEL", 0),
                challenge_map_index = SavedInt("CHALLENGEABLE_MAP_INDEX", 0),
                challenge_stages = Saved("CHALLENGE_STAGES", string.Empty),
                current_stage_index = SavedInt("CURRENT_STAGE_INDEX", 0),
                current_map_index = SavedInt("CURRENT_MAP_INDEX", 0),
                point_damage_level = SavedInt("DAMAGE_LEVEL", 0),
                point_cri_damage_level = SavedInt("CRITICAL_DAMAGE_LEVEL", 0),
                point_cri_rate_level = SavedInt("CRITICAL_RATE_LEVEL", 0),
                point_coin_plus_level = SavedInt("COIN_PLUS_LEVEL", 0),
                obtain_box_data = Saved("OBTAIN_BOX", string.Empty),
                obtain_mask_data = Saved("OBTAIN_MASK", string.Empty),
                obtain_mask_used_index = SavedInt("OBTAIN_MASK_USE_INDEX", -1),
                skill_level_array = Saved("SKILL_DATA", string.Empty),
                skill_unlock_level = SavedInt("UNLOCK_LEVEL", 1),
                skill_used_array = Saved("USE_SKILL", string.Empty),
                point_attack_speed_level = SavedInt("ATTACK_SPEED_LEVEL", 0),
                error_msg = string.Empty,
                ban_code = banned ? 1 : 0,
                message = settings.Notice,
            };
            return JsonSerializer.Serialize(data);
        }

        private void Store(Member member, Dictionary<string, string> form)
        {
            foreach (KeyValuePair<string, string> field in form)
                if (field.Key != "TOKEN" && field.Key != "MEMBER_NO" && field.Key != "DEVICE_ID")
                    member.Saved[field.Key] = field.Value;
            Persist();
        }

        private string Save(Dictionary<string, string> form)
        {
            Member member = Authorized(form);
            if (member == null) return "error: invalid token";
            Store(member, form);
            return "ok";
        }

        private string StageClear(Dictionary<string, string> form)
        {
            Member member = Authorized(form);
            if (member == null) return "error: invalid token";
            Store(member, form);
            return JsonSerializer.Serialize(new { challenge_rank = Rank(member, "CHALLENGE_BEST_LEVEL"), story_rank = Rank(member, "STORY_SCORE") });
        }

        private string ClearData(Dictionary<string, string> form)
        {
            Member member = Authorized(form);
            if (member == null) return "error: invalid token";
            member.Saved.Clear();
            Persist();
            return "ok";
        }

        private string Coupon(Dictionary<string, string> form)
        {
            Member member = Authorized(form);
            if (member == null) return JsonSerializer.Serialize(new { coin = 0, cash = 0, point = 0, error_msg = "Invalid token" });
            string code = Field(form, "COUPON").Trim();
            string[] entry = File.Exists(settings.CouponFile)
                ? File.ReadAllLines(settings.CouponFile).Where(l => !l.StartsWith("#")).Select(l => l.Split('\t')).FirstOrDefault(c => c.Length >= 4 && c[0] == code)
                : null;
            if (entry == null) return JsonSerializer.Serialize(new { coin = 0, cash = 0, point = 0, error_msg = "Unknown coupon" });
            if (member.UsedCoupons.Contains(code)) return JsonSerializer.Serialize(new { coin = 0, cash = 0, point = 0, error_msg = "This coupon has been used" });
            member.UsedCoupons.Add(code);
            Persist();
            return JsonSerializer.Serialize(new { coin = int.Parse(entry[1]), cash = int.Parse(entry[2]), point = int.Parse(entry[3]), error_msg = string.Empty });
        }
    }
}
