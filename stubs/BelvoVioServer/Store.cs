// Stand-in for the app's server: the in-memory store, seeded at start from seed.json.
// Day numbers in the seed are relative to today (timeslip days count working days back).
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace BelvoVioServer;

public class Tenant
{
    public string Id, CurrencySymbol, Logo;
    public Dictionary<string, string> Settings, Firm;
    public List<string[]> Offices, Materials, LeadSources, AreasOfLaw, Relationships;
    public List<string> NoteSubjects, DocumentTypes, Narratives, Topics;
    public Dictionary<string, Dictionary<string, bool>> Security;
}

public class User
{
    public string UserId, Email, PasswordHash, FriendlyName, Mfa;
    public bool IsAdministrator, IsInternal, IsStaff, ChangePassword;
    public int? StaffId, PartyId;
    public List<int> FavMatters = new(), FavParties = new(), FavActivities = new();
    public List<string> Recent = new();
    public List<(char Kind, int Id, DateTime At)> Access = new();
    public Dictionary<string, string> Local = new(), Overrides = new();
    public List<string> Devices = new();
}

public class Doc { public int Id, OwnerId; public string Title, Type; public DateTime Created; }

public class Msg
{
    public int OwnerId, Source;
    public string Subject, Text, EnteredBy, Reference;
    public DateTime Date;
    public bool IsInternal, Pending;
}

public class Party
{
    public int Id, EntityType;
    public string Kind, Title, Salutation, Initials, FirstName, MiddleName, LastName, LongName, ACN, ABN,
        OrganisationType, BusinessType, City, State, Country = "Australia", Qualification, StaffCode;
    public bool IsActive;
    public DateTime? DateOfBirth;
    public List<string[]> Phones = new(), Addresses = new(), Emails = new();
    public List<JsonElement[]> Related = new(), Docs = new(), Msgs = new();
    public decimal[] Fin = new decimal[13];
    public List<Doc> Documents = new();
    public List<Msg> Messages = new();
    public string DisplayName => Kind == "Organisation" ? LongName : string.Join(" ", new[] { FirstName, LastName }.Where(s => !string.IsNullOrEmpty(s)));
    public string FormattedName => Kind == "Organisation" ? LongName : $"{LastName}, {FirstName}" + (string.IsNullOrEmpty(MiddleName) ? "" : " " + MiddleName);
}

public class Matter
{
    public int Id, LastUpdate;
    public int? Settlement, Instruction, Exchange, NextAction;
    public string FileNumber, Title, Description, Category, Type, Stage, Status, State, Property, FileLocation, NextDue;
    public bool CostAgreement;
    public decimal[] Fin = new decimal[13];
    public List<JsonElement[]> Rel = new(), Docs = new(), Msgs = new();
    public List<Doc> Documents = new();
    public List<Msg> Messages = new();
}

public class Activity { public int Id; public string Description; public bool Firm, ClientOnly; }
public class ChargeCode { public int Id; public string Description; public decimal Rate; }
public class PeRate { public int? MatterId, ActivityId; public int Id; public decimal Rate; }

public class Slip
{
    public int Id, User = 1, Day, Minutes;
    public int? Matter, Activity, ChargeLevel, Start, Units, SyncErrorId;
    public string UserId, ActivityText, Note, SyncError;
    public decimal? Rate, Amount;
    public bool Submitted;
    public DateTime ItemDate;
    public bool Incomplete => Matter == null && !IsFirm || Activity == null;
    public bool IsFirm;
    public Slip Copy() => (Slip)MemberwiseClone();
}

public class Token { public string UserId, Kind, Otp; public DateTime Expires; }

public class Store
{
    public Tenant Tenant;
    public List<User> Users;
    public List<Party> Parties;
    public List<Matter> Matters;
    public List<Activity> Activities;
    public List<ChargeCode> ChargeCodes;
    public List<PeRate> PeRates;
    public List<Slip> Timeslips;
    public List<Dictionary<string, object>> Leads = new();
    public List<string> Telemetry = new();
    public Dictionary<string, Token> Tokens = new();
    public readonly object Lock = new();
    public const int ExpiresIn = 3600;

    static readonly JsonSerializerOptions Options = new() { IncludeFields = true, PropertyNameCaseInsensitive = true };

    public static Store Load(string path)
    {
        // parties, matters and timeslips are stored as {"columns": [...], "rows": [[...], ...]} to keep the file small
        var root = JsonNode.Parse(File.ReadAllText(path)).AsObject();
        foreach (var name in new[] { "parties", "matters", "timeslips" })
        {
            var columns = root[name]["columns"].AsArray().Select(c => c.GetValue<string>()).ToList();
            root[name] = new JsonArray(root[name]["rows"].AsArray().Select(row => (JsonNode)new JsonObject(row.AsArray()
                .Select((v, i) => KeyValuePair.Create(columns[i], v?.DeepClone())).Where(kv => kv.Value != null))).ToArray());
        }
        var store = root.Deserialize<Store>(Options);
        var today = DateTime.UtcNow.Date;
        foreach (var p in store.Parties)
        {
            p.Salutation ??= p.FirstName;
            if (p.Kind != "Organisation") p.Initials ??= string.Concat(new[] { p.FirstName, p.MiddleName }.Where(n => !string.IsNullOrEmpty(n)).Select(n => n[0]));
            if (p.Kind == "Staff" && p.Addresses.Count == 0) p.Addresses.Add(new[] { "Work", store.Tenant.Firm["address"] });
            p.Documents = p.Docs.Select(d => NewDoc(p.Id, d, today)).ToList();
            p.Messages = p.Msgs.Select(m => new Msg { OwnerId = p.Id, Subject = m[0].GetString(), Text = m[1].GetString(), EnteredBy = m[2].GetString(),
                Reference = m.Length > 3 ? m[3].GetString() : null, Date = today.AddDays(-(m.Length > 4 ? m[4].GetInt32() : 0)).AddHours(10) }).ToList();
        }
        foreach (var m in store.Matters)
        {
            m.Documents = m.Docs.Select(d => NewDoc(m.Id, d, today)).ToList();
            m.Messages = m.Msgs.Select(x => new Msg { OwnerId = m.Id, Subject = x[0].GetString(), Text = x[1].GetString(), EnteredBy = x[2].GetString(),
                Source = SourceOf(x[3].GetString()), Date = today.AddDays(-x[4].GetInt32()).AddHours(11), IsInternal = x.Length > 5 && x[5].GetBoolean() }).ToList();
        }
        foreach (var u in store.Users)
            for (int i = 0; i < u.Recent.Count; i++)
            {
                var part = u.Recent[i].Split(':');
                u.Access.Add((part[0][0], int.Parse(part[1]), DateTime.UtcNow.AddMinutes(i - u.Recent.Count)));
            }
        foreach (var s in store.Timeslips)
        {
            s.UserId = store.Users[s.User - 1].UserId;
            s.ItemDate = WorkingDaysBack(today, s.Day);
            if (s.Matter != null) s.ChargeLevel ??= store.ChargeCodes[0].Id;
            store.Price(s, null, null);
        }
        return store;
    }

    static Doc NewDoc(int owner, JsonElement[] d, DateTime today) =>
        new Doc { OwnerId = owner, Id = d[0].GetInt32(), Title = d[1].GetString(), Type = d[2].GetString(), Created = today.AddDays(-d[3].GetInt32()).AddHours(9) };

    public static int SourceOf(string name) => name switch { "External" => 0, "Internal" => 1, _ => 2 };

    static DateTime WorkingDaysBack(DateTime day, int count)
    {
        while (day.DayOfWeek is DayOfWeek.Saturday or DayOfWeek.Sunday) day = day.AddDays(-1);
        for (; count > 0; count--)
            do day = day.AddDays(-1); while (day.DayOfWeek is DayOfWeek.Saturday or DayOfWeek.Sunday);
        return day;
    }

    public static string Hash(string password) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(password ?? ""))).ToLowerInvariant();

    public int UnitsPerHour => int.TryParse(Tenant.Settings.GetValueOrDefault("unitsPerHour"), out var u) && u > 0 ? u : 10;

    /// <summary>The practice system the firm's matters come from (the tenant's sourceSystem setting).</summary>
    public int? SourceSystem => int.TryParse(Tenant.Settings.GetValueOrDefault("sourceSystem"), out var s) ? s : null;

    /// <summary>Units from minutes unless given; rate from the charge code after per-matter/activity overrides; amount = units × hourly rate ÷ units per hour unless given.</summary>
    public void Price(Slip s, int? units, decimal? amount)
    {
        var activity = Activities.FirstOrDefault(a => a.Id == s.Activity);
        s.IsFirm = activity?.Firm ?? false;
        s.Units = units ?? (int)Math.Ceiling(s.Minutes / (60m / UnitsPerHour));
        if (s.Rate == null && !s.IsFirm && s.ChargeLevel is int level)
            s.Rate = Rates(s.Matter, s.Activity).FirstOrDefault(r => r.Id == level)?.Rate;
        s.Amount = amount ?? (s.IsFirm ? 0 : Math.Round((s.Units ?? 0) * (s.Rate ?? 0) / UnitsPerHour, 2));
    }

    /// <summary>What keeps a user's timeslip from being recorded, or null: the time, the matter, the activity.</summary>
    public string SlipProblem(User u, int minutes, int? matterId, int? activityId)
    {
        if (minutes <= 0 || minutes > 24 * 60) return "Time worked must be between 1 minute and 24 hours";
        if (matterId is int mid && !VisibleMatters(u).Any(m => m.Id == mid && m.Status == "Current")) return "Matter is not open for time entry";
        if (activityId is int aid && !Activities.Any(x => x.Id == aid)) return "Unknown activity";
        return null;
    }

    public Slip NewSlip(User u) => new Slip { Id = Timeslips.Count == 0 ? 1 : Timeslips.Max(s => s.Id) + 1, UserId = u.UserId };

    public List<ChargeCode> Rates(int? matterId, int? activityId) => ChargeCodes.Select(c => new ChargeCode
    {
        Id = c.Id, Description = c.Description,
        Rate = PeRates.Where(r => r.Id == c.Id && (r.MatterId == null || r.MatterId == matterId) && (r.ActivityId == null || r.ActivityId == activityId))
            .OrderByDescending(r => (r.MatterId != null ? 2 : 0) + (r.ActivityId != null ? 1 : 0)).Select(r => (decimal?)r.Rate).FirstOrDefault() ?? c.Rate
    }).ToList();

    public Party Party(int? id) => Parties.FirstOrDefault(p => p.Id == id);
    public Matter Matter(int? id) => Matters.FirstOrDefault(m => m.Id == id);

    public IEnumerable<int> PartiesOn(Matter m, string group = null) =>
        m.Rel.Where(r => group == null || r[0].GetString() == group).Select(r => r[1].GetInt32());

    public string ClientOf(Matter m) => string.Join(" & ", PartiesOn(m, "Clients").Select(id => Party(id)?.DisplayName));

    /// <summary>Staff see every matter; a Connect client sees the matters they are a party to.</summary>
    public IEnumerable<Matter> VisibleMatters(User u) =>
        u.IsStaff ? Matters : Matters.Where(m => PartiesOn(m).Contains(u.PartyId ?? 0));

    public IEnumerable<Party> VisibleParties(User u)
    {
        if (u.IsStaff) return Parties.Where(p => p.Kind != "Staff");
        var ids = VisibleMatters(u).SelectMany(m => PartiesOn(m)).ToHashSet();
        return Parties.Where(p => p.Kind != "Staff" && ids.Contains(p.Id));
    }

    public string NewToken(User u, string kind, TimeSpan life, string otp = null)
    {
        var value = Convert.ToBase64String(RandomNumberGenerator.GetBytes(24)).Replace('+', '-').Replace('/', '_');
        Tokens[value] = new Token { UserId = u.UserId, Kind = kind, Expires = DateTime.UtcNow + life, Otp = otp };
        return value;
    }

    // Tokens outlive a restart: they are kept in a file (BELVOVIO_SERVER_DATA, else beside the program).
    string _tokenFile;

    public void KeepTokensIn(string folder)
    {
        _tokenFile = Path.Combine(folder, "tokens.json");
        if (File.Exists(_tokenFile)) Tokens = JsonSerializer.Deserialize<Dictionary<string, Token>>(File.ReadAllText(_tokenFile), Options);
    }

    public void SaveTokens() => File.WriteAllText(_tokenFile, JsonSerializer.Serialize(Tokens, Options));

    public User UserFor(string value, string kind) =>
        value != null && Tokens.TryGetValue(value, out var t) && t.Kind == kind && t.Expires > DateTime.UtcNow ? Users.First(u => u.UserId == t.UserId) : null;
}
