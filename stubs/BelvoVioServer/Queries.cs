// Stand-in for the app's server: the query root and the object shapes the app's GraphQL builder asks for.
namespace BelvoVioServer;

public partial class Resolvers
{
    readonly Store S;
    readonly User U;
    readonly string Base;

    public Resolvers(Store store, User user, string baseUrl) { S = store; U = user; Base = baseUrl; }

    static Func<Args, object> F(Func<Args, object> f) => f;

    static Obj O(string type, params (string Key, object Value)[] fields)
    {
        var o = new Obj(type);
        foreach (var (k, v) in fields) o[k] = v;
        return o;
    }

    static Obj O(params (string Key, object Value)[] fields) => O(null, fields);

    static Obj Paged<T>(IEnumerable<T> items, Args a, string listName, Func<T, object> view)
    {
        var all = items.ToList();
        var page = all.Skip(a.Int("offset") ?? 0).Take(a.Int("first") ?? int.MaxValue).Select(view).ToList();
        return O(("recordCount", all.Count), (listName, page));
    }

    static bool Has(string filter, params string[] values) =>
        string.IsNullOrEmpty(filter) || values.Any(v => v != null && v.Contains(filter, StringComparison.OrdinalIgnoreCase));

    public Obj QueryRoot() => O(
        ("appUser", F(_ => O(("isAdministrator", U.IsAdministrator), ("isInternal", U.IsInternal), ("name", U.FriendlyName),
            ("changePassword", U.ChangePassword), ("userId", U.UserId)))),
        ("matterSummaryList", F(a => Paged(S.VisibleMatters(U).Where(m => Has(a.Str("filter"), m.FileNumber, m.Title, S.ClientOf(m)))
            .OrderByDescending(m => m.Status == "Current").ThenByDescending(m => m.LastUpdate), a, "matters", MatterSummary))),
        ("matterLookupList", F(MatterList)),
        ("options", F(_ => O(
            ("matterOptions", F(a => O(S.Tenant.Security["staff"].Keys
                .Select(k => (k, (object)S.Tenant.Security[U.IsStaff ? "staff" : "client"].GetValueOrDefault(k))).ToArray()))),
            ("phoneSettings", F(_ => PhoneSettings())),
            ("currencySymbol", O(("symbol", S.Tenant.CurrencySymbol))),
            ("localPhoneSettings", F(a => O(("settingsJson", U.Local.GetValueOrDefault(a.Str("appType") ?? "")))))))),
        ("noteSubjects", F(_ => O(("noteSubject", S.Tenant.NoteSubjects.Select(n => O(("stringValue", n))).ToList())))),
        ("chargeCodes", F(_ => O(("chargeCode", S.ChargeCodes.Select(c => O(("id", c.Id), ("description", c.Description), ("rate", c.Rate))).ToList())))),
        ("pEChargeRates", F(a => O(("pEChargeRate", S.Rates(a.Int("matterId"), a.Int("activityId"))
            .Select(c => O(("id", c.Id), ("stringValue", c.Description), ("moneyValue", c.Rate))).ToList())))),
        ("defaultNarrative", F(_ => O(("narratives", S.Tenant.Narratives.Select(n => O(("stringValue", n))).ToList())))),
        ("draftTimeslips", F(_ => O(("timeslipSummaries", MySlips().Where(s => !s.Submitted).OrderBy(s => s.ItemDate).Select(SlipView).ToList())))),
        ("timesheetActivities", F(a => O(("activities", S.Activities
            .Where(x => a.Bool("clientOnly") != true || !x.Firm)
            .Select(x => O(("id", x.Id), ("stringValue", x.Description), ("isVIP", U.FavActivities.Contains(x.Id)), ("isFirmActivity", x.Firm)))
            .ToList())))),
        ("timeslipSummary", F(a => O(("timeslipSummaries", InRange(a).OrderBy(s => s.ItemDate).ThenBy(s => s.Start).Select(SlipView).ToList())))),
        ("timesheetSummary", F(a => O(("summaries", Days(a).Select(d =>
        {
            var slips = MySlips().Where(s => s.ItemDate == d).ToList();
            return O(("date", d), ("totalForDaySeconds", slips.Sum(s => s.Minutes * 60)), ("hasError", slips.Any(s => s.SyncErrorId != null)));
        }).ToList())))),
        ("timesheetStatistics", F(a => O(("timesheetStatistics", Days(a).Select(d => DayStatistic(d, MySlips().Where(s => s.ItemDate == d).ToList())).ToList())))),
        ("matterTimesheetStatistics", F(a => O(("matterStatistics", InRange(a).GroupBy(s => s.Matter).OrderBy(g => g.Key).Select(MatterStatistic).ToList())))),
        ("matter", F(a => MatterView(S.VisibleMatters(U).FirstOrDefault(m => m.Id == a.Int("id")) ?? throw new Exception("Matter not found")))),
        ("documentTypes", F(_ => O(("documentType", S.Tenant.DocumentTypes.Select(t => O(("type", t))).ToList())))),
        ("partySummaryList", F(PartyList)),
        ("partydetails", F(a => PartyView(S.Parties.FirstOrDefault(p => p.Id == a.Int("nameId") && (U.IsStaff || p.Kind == "Staff" || S.VisibleParties(U).Contains(p)))
            ?? throw new Exception("Party not found")))),
        ("staffSummaryList", F(a => Paged(S.Parties.Where(p => p.Kind == "Staff" && Has(a.Str("filter"), p.FirstName, p.LastName, p.StaffCode))
            .OrderBy(p => p.LastName), a, "staff",
            p => O(("id", p.Id), ("firstName", p.FirstName), ("middleName", p.MiddleName), ("lastName", p.LastName), ("formattedName", p.FormattedName))))),
        ("administrator", F(_ => O(("users", F(a => O(("user", S.Users
            .Where(u => (a.Bool("isStaff") is not bool staff || u.IsStaff == staff) && Has(a.Str("filter"), u.Email, u.FriendlyName))
            .Skip(a.Int("offset") ?? 0).Take(a.Int("first") ?? int.MaxValue)
            .Select(u => O(("userID", u.UserId), ("email", u.Email), ("friendlyName", u.FriendlyName))).ToList()))))))),
        ("leadOptions", F(_ => O(("leadSources", S.Tenant.LeadSources.Select(g => O(("guidId", g[0]), ("description", g[1]))).ToList())))),
        ("lookup", F(_ => O(("areaOfLaw", S.Tenant.AreasOfLaw.Select(g => O(("guidId", g[0]), ("description", g[1]))).ToList())))),
        ("firm", F(_ => O(
            ("offices", O(("office", S.Tenant.Offices.Select(g => O(("guidID", g[0]), ("description", g[1]))).ToList()))),
            ("firmContact", O(S.Tenant.Firm.Select(kv => (kv.Key, (object)kv.Value)).ToArray())),
            ("generalMaterials", O(("generalMaterial", S.Tenant.Materials.Select(g => O(("fileName", g[0]), ("title", g[1]), ("url", g.Length > 3 ? g[3] : null))).ToList()))),
            ("materialDocument", F(a => S.Tenant.Materials.Any(g => g[0] == a.Str("fileName"))
                ? O(("url", $"{Base}/files/material/{a.Str("fileName")}")) : throw new Exception("Document not found")))))),
        ("tenant", F(_ => O(("logo", $"{Base}/files/logo"), ("mobileLogo", $"{Base}/files/logo?mobile=true")))));

    Obj PhoneSettings()
    {
        var o = O();
        foreach (var kv in S.Tenant.Settings) o[kv.Key] = kv.Value;
        foreach (var kv in U.Overrides) o[kv.Key] = kv.Value;
        return o;
    }

    object MatterList(Args a)
    {
        var matters = S.VisibleMatters(U);
        var status = a.Str("statusFilter");
        if (status is "Current" or "Complete") matters = matters.Where(m => m.Status == status);
        matters = a.Str("typeFilter") switch
        {
            "Recent" => U.Access.Where(x => x.Kind == 'M').OrderByDescending(x => x.At).Select(x => x.Id).Distinct()
                .Join(matters, id => id, m => m.Id, (_, m) => m),
            "Favourite" => matters.Where(m => U.FavMatters.Contains(m.Id)),
            _ => matters.OrderBy(m => m.FileNumber)
        };
        return Paged(matters.Where(m => Has(a.Str("filter"), m.FileNumber, m.Title, S.ClientOf(m))), a, "matters", MatterSummary);
    }

    object PartyList(Args a)
    {
        var parties = S.VisibleParties(U);
        parties = a.Str("typeFilter") switch
        {
            "Recent" => U.Access.Where(x => x.Kind == 'P').OrderByDescending(x => x.At).Select(x => x.Id).Distinct()
                .Join(parties, id => id, p => p.Id, (_, p) => p),
            "Favourite" => parties.Where(p => U.FavParties.Contains(p.Id)),
            _ => parties.OrderBy(p => p.FormattedName)
        };
        return Paged(parties.Where(p => Has(a.Str("filter"), p.FormattedName, p.DisplayName, p.City)), a, "parties",
            p => O(("id", p.Id), ("firstName", p.FirstName), ("middleName", p.MiddleName), ("lastName", p.LastName), ("city", p.City),
                ("state", p.State), ("country", p.Country), ("entityType", p.EntityType), ("formattedName", p.FormattedName)));
    }

    Obj MatterSummary(Matter m) => O(("id", m.Id), ("fileNumber", m.FileNumber), ("title", m.Title), ("client", S.ClientOf(m)),
        ("matterType", m.Type), ("matterCategory", m.Category), ("isVIP", U.FavMatters.Contains(m.Id)),
        ("propertyLabel", m.Property ?? ""), ("syncSystemID", S.SourceSystem), ("matterTypeCategory", m.Category));

    static DateTime? Day(int? offset) => offset is int d ? DateTime.UtcNow.Date.AddDays(d) : null;

    static Obj Financials(decimal[] f, params (string, object)[] extra)
    {
        var names = new[] { "estimatedCosts", "billedTimeAndFees", "billedCostsAndPayments", "balanceDue", "unbilledTimeAndFees", "unbilledCostRecoveries",
            "unbilledAnticipatedPayments", "unbilledOfficePayments", "trustDeposits", "trustWithdrawals", "trustGeneralBalance", "trustControlledMoneyBalance", "trustInvestmentBalance" };
        var o = O(extra);
        for (int i = 0; i < names.Length; i++) o[names[i]] = i < f.Length ? f[i] : 0m;
        return o;
    }

    Obj MatterView(Matter m) => O("Matter",
        ("id", m.Id), ("fileNumber", m.FileNumber), ("matterCategory", m.Category), ("matterType", m.Type), ("stage", m.Stage), ("title", m.Title),
        ("description", m.Description), ("status", m.Status), ("inProgress", m.Status == "Current"), ("state", m.State), ("family", m.Category),
        ("property", m.Property), ("propertyLabel", m.Property), ("country", "Australia"),
        ("settlementDate", Day(m.Settlement)), ("instructionDate", Day(m.Instruction)), ("exchangeDate", Day(m.Exchange)),
        ("nextActionDate", Day(m.NextAction)), ("nextDueDescription", m.NextDue), ("lastUpdate", Day(m.LastUpdate)), ("fileLocation", m.FileLocation),
        ("isVip", U.FavMatters.Contains(m.Id)), ("client", S.ClientOf(m)),
        ("financials", F(_ => Financials(m.Fin, ("costAgreementReceived", m.CostAgreement ? Day(m.Instruction) : null), ("billingMethod", "Time based")))),
        ("dates", F(_ => O(("dates", KeyDates(m).Select((d, i) => O(("matterId", m.Id), ("description", d.Description), ("type", d.Type),
            ("matterDate", d.Date), ("completedDate", d.Date <= DateTime.UtcNow.Date ? d.Date : null), ("dueDate", d.Date),
            ("completed", d.Date <= DateTime.UtcNow.Date), ("sortOrder", (double)i + 1))).ToList())))),
        ("relationships", F(a => O(("relationships", S.Tenant.Relationships.Select((g, i) => (g, i))
            .Where(x => a.Bool("include" + x.g[0]) == true && m.Rel.Any(r => r[0].GetString() == x.g[0]))
            .Select(x => Group(m, x.g, x.i)).ToList())))),
        ("topics", F(_ => O(("topics", S.Tenant.Topics.Prepend(m.Type).Select((t, i) => O(("topic", t), ("description", t), ("sortOrder", i + 1),
            ("topicData", i > 0 ? new List<Obj>() : new List<Obj> { O(("label", "Stage"), ("stringValue", m.Stage), ("dateValue", null), ("type", 0)),
                O(("label", "Next action"), ("stringValue", m.NextDue), ("dateValue", Day(m.NextAction)), ("type", 1)) }))).ToList())))),
        ("documents", F(a => Paged(m.Documents.Where(d => (string.IsNullOrEmpty(a.Str("typeFilter")) || d.Type == a.Str("typeFilter")) && Has(a.Str("filter"), d.Title))
            .OrderByDescending(d => d.Created), a, "documents",
            d => O(("matterId", m.Id), ("documentId", d.Id), ("title", d.Title), ("type", d.Type), ("creationDate", d.Created))))),
        ("messages", F(a => O(("message", m.Messages.Where(x => U.IsStaff || !x.IsInternal).Where(x => Has(a.Str("filter"), x.Subject, x.Text))
            .OrderByDescending(x => x.Date).Skip(a.Int("offset") ?? 0).Take(a.Int("first") ?? int.MaxValue)
            .Select(x => O(("matterId", m.Id), ("subject", x.Subject), ("comment", x.Text), ("title", m.Title), ("enteredBy", x.EnteredBy),
                ("source", x.Source), ("date", x.Date), ("isInternal", x.IsInternal), ("pending", x.Pending))).ToList())))),
        ("documentUrl", F(a => DocumentUrl(m.Documents, a))));

    /// <summary>The key dates of a matter are its stored instruction, exchange, settlement and next-action dates.</summary>
    static IEnumerable<(string Description, string Type, DateTime? Date)> KeyDates(Matter m) =>
        new[] { ("Instructions received", "Milestone", Day(m.Instruction)), ("Exchange", "Critical", Day(m.Exchange)),
            ("Settlement", "Critical", Day(m.Settlement)), (m.NextDue ?? "Next action", "Task", Day(m.NextAction)) }
        .Where(d => d.Item3 != null).OrderBy(d => d.Item3);

    string DocumentUrl(List<Doc> docs, Args a) =>
        docs.Any(d => d.Id == a.Int("documentId")) ? $"{Base}/files/doc/{a.Int("documentId")}" + (a.Bool("convertMail") == true ? "?convertMail=true" : "")
            : throw new Exception("Document not found");

    Obj Group(Matter m, string[] g, int index)
    {
        var members = m.Rel.Where(r => r[0].GetString() == g[0]).Select((r, i) => (Party: S.Party(r[1].GetInt32()), Role: r.Length > 2 ? r[2].GetString() : g[2],
            Reference: r.Length > 3 ? r[3].GetString() : null, Sort: (float)i + 1)).Where(x => x.Party != null).ToList();
        Obj Member((Party Party, string Role, string Reference, float Sort) x)
        {
            var o = PartyView(x.Party);
            o["matterRole"] = x.Role; o["sortOrder"] = x.Sort; o["reference"] = x.Reference;
            return o;
        }
        return O(("relationship", g[0]), ("relationshipType", g[1]), ("description", g[2]), ("longDescription", g[3]),
            ("reference", members.Select(x => x.Reference).FirstOrDefault(r => r != null)), ("sortOrder", (double)index + 1),
            ("individuals", members.Where(x => x.Party.Kind != "Organisation").Select(Member).ToList()),
            ("organisations", members.Where(x => x.Party.Kind == "Organisation").Select(Member).ToList()));
    }

    Obj PartyView(Party p)
    {
        var o = O(p.Kind,
            ("id", p.Id), ("isVip", U.FavParties.Contains(p.Id)), ("entityType", p.EntityType), ("title", p.Title), ("salutation", p.Salutation),
            ("initials", p.Initials), ("firstName", p.FirstName), ("middleName", p.MiddleName), ("lastName", p.LastName), ("dateOfBirth", p.DateOfBirth),
            ("displayName", p.DisplayName), ("formattedName", p.FormattedName), ("longName", p.LongName), ("aCN", p.ACN), ("aBN", p.ABN),
            ("organisationType", p.OrganisationType), ("businessType", p.BusinessType), ("city", p.City), ("state", p.State), ("country", p.Country),
            ("financials", F(_ => Financials(p.Fin))),
            ("phoneNumbers", p.Phones.Select((x, i) => O(("partyId", p.Id), ("type", x[0]), ("number", x[1]), ("extension", x.Length > 2 ? x[2] : null), ("sequence", i + 1))).ToList()),
            ("addresses", p.Addresses.Select((x, i) => O(("type", x[0]), ("sequence", i + 1), ("display", x[1]))).ToList()),
            ("emailAddresses", p.Emails.Select((x, i) => O(("partyId", p.Id), ("type", x[0]), ("email", x[1]), ("sequence", i + 1))).ToList()),
            ("relatedIndividuals", F(_ => Related(p, false))),
            ("relatedOrganisations", F(_ => Related(p, true))),
            ("documents", F(_ => p.Documents.OrderByDescending(d => d.Created)
                .Select(d => O(("partyId", p.Id), ("documentId", d.Id), ("title", d.Title), ("type", d.Type), ("creationDate", d.Created))).ToList())),
            ("messages", F(_ => p.Messages.Where(x => U.IsStaff || !x.IsInternal).OrderByDescending(x => x.Date).Select(x => O(
                ("partyId", p.Id), ("firstName", p.FirstName), ("middleName", p.MiddleName), ("lastName", p.LastName ?? p.LongName), ("title", p.Title),
                ("enteredBy", x.EnteredBy), ("reference", x.Reference), ("subject", x.Subject), ("text", x.Text),
                ("textDate", new DateTimeOffset(x.Date)), ("lastUpdate", new DateTimeOffset(x.Date)))).ToList())),
            ("matters", F(a => Paged(S.VisibleMatters(U).Where(m => S.PartiesOn(m).Contains(p.Id)), a, "matter", MatterSummary))),
            ("documentUrl", F(a => DocumentUrl(p.Documents, a))),
            ("qualification", p.Qualification), ("staffCode", p.StaffCode), ("isActive", p.IsActive || p.Kind != "Staff"),
            ("staffExperience", F(_ => StaffExperience(p))));
        return o;
    }

    List<Obj> Related(Party p, bool organisations) => p.Related
        .Select(r => (Party: S.Party(r[0].GetInt32()), Relationship: r[1].GetString()))
        .Concat(S.Parties.Where(x => x.Related.Any(r => r[0].GetInt32() == p.Id)).Select(x => (Party: x, Relationship: x.Related.First(r => r[0].GetInt32() == p.Id)[1].GetString())))
        .Where(x => x.Party != null && (x.Party.Kind == "Organisation") == organisations)
        .DistinctBy(x => x.Party.Id)
        .Select(x =>
        {
            var o = PartyView(x.Party);
            o["parentPartyId"] = p.Id; o["relationship"] = x.Relationship; o["matterRelationshipId"] = 0;
            return o;
        }).ToList();

    List<Obj> StaffExperience(Party p) => S.Matters
        .SelectMany(m => m.Rel.Where(r => r[1].GetInt32() == p.Id).Select(r => (Matter: m, Role: r.Length > 2 ? r[2].GetString() : r[0].GetString())))
        .GroupBy(x => (x.Matter.Type, x.Role))
        .Select(g => O(("partyId", p.Id), ("nameTypeId", 8), ("staffRole", g.Key.Role), ("matterTypeId", S.Matters.Select(m => m.Type).Distinct().ToList().IndexOf(g.Key.Type) + 1),
            ("matterType", g.Key.Type), ("matterCount", g.Count()), ("recentExperienceDate", g.Max(x => DateTime.UtcNow.Date.AddDays(x.Matter.LastUpdate)))))
        .ToList();
}
