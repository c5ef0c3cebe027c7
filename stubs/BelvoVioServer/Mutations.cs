// Stand-in for the app's server: timesheet answers and the mutation root (sign-in, timeslips, favourites, notes, settings, leads).
using System.Security.Cryptography;
using System.Text.Json.Nodes;

namespace BelvoVioServer;

public partial class Resolvers
{
    /// <summary>Fields that answer without a Bearer token.</summary>
    public static readonly HashSet<string> Public = new() { "login", "otp", "resendOtp", "refreshToken", "requestNewPassword" };

    IEnumerable<Slip> MySlips() => S.Timeslips.Where(s => s.UserId == U.UserId);

    static DateTime Utc(DateTime d) => DateTime.SpecifyKind(d.Date, DateTimeKind.Utc);

    IEnumerable<DateTime> Days(Args a)
    {
        var start = Utc(a.Date("startDate") ?? DateTime.UtcNow);
        var end = Utc(a.Date("endDate") ?? start);
        for (var d = start; d <= end && d < start.AddDays(366); d = d.AddDays(1)) yield return d;
    }

    IEnumerable<Slip> InRange(Args a)
    {
        var days = Days(a).ToHashSet();
        return MySlips().Where(s => days.Contains(s.ItemDate));
    }

    Obj SlipView(Slip s)
    {
        var m = S.Matter(s.Matter);
        return O(("id", s.Id), ("matterID", s.Matter), ("fileNumber", m?.FileNumber), ("matterCategory", m?.Category), ("matterType", m?.Type),
            ("title", m?.Title), ("activityID", s.Activity), ("activityDescription", S.Activities.FirstOrDefault(x => x.Id == s.Activity)?.Description ?? s.ActivityText),
            ("chargeLevelID", s.ChargeLevel), ("chargeLevelDescription", S.ChargeCodes.FirstOrDefault(c => c.Id == s.ChargeLevel)?.Description),
            ("client", m == null ? null : S.ClientOf(m)), ("itemDate", s.ItemDate), ("startTimeSeconds", s.Start),
            ("endTimeSeconds", s.Start + s.Minutes * 60), ("timeWorkedSeconds", s.Minutes * 60), ("amount", s.Amount), ("chargeRate", s.Rate),
            ("units", s.Units), ("note", s.Note), ("isSynced", s.Submitted), ("syncErrorID", s.SyncErrorId), ("syncErrorDescription", s.SyncError),
            ("isIncomplete", s.Incomplete));
    }

    /// <summary>Each slip counts in one bucket: incomplete, else not submitted, else chargeable or non-chargeable.</summary>
    internal static Obj DayStatistic(DateTime day, List<Slip> slips)
    {
        var incomplete = slips.Where(s => s.Incomplete).ToList();
        var draft = slips.Where(s => !s.Incomplete && !s.Submitted).ToList();
        var done = slips.Where(s => !s.Incomplete && s.Submitted).ToList();
        var charge = done.Where(s => !s.IsFirm).ToList();
        var firm = done.Where(s => s.IsFirm).ToList();
        return O(("timesheetDate", day), ("chargeableUnits", charge.Sum(s => s.Units ?? 0)), ("nonChargeableUnits", firm.Sum(s => s.Units ?? 0)),
            ("feeValue", charge.Sum(s => s.Amount ?? 0)), ("incompleteCount", incomplete.Count), ("incompleteUnits", incomplete.Sum(s => s.Units ?? 0)),
            ("notSubmittedCount", draft.Count), ("notSubmittedUnits", draft.Sum(s => s.Units ?? 0)), ("timeslipCount", slips.Count),
            ("chargeableTimeMins", charge.Sum(s => s.Minutes)), ("nonChargeableTimeMins", firm.Sum(s => s.Minutes)),
            ("incompleteTimeMins", incomplete.Sum(s => s.Minutes)), ("notSubmittedTimeMins", draft.Sum(s => s.Minutes)));
    }

    internal Obj MatterStatistic(IGrouping<int?, Slip> g)
    {
        var m = S.Matter(g.Key);
        var charge = g.Where(s => !s.IsFirm).ToList();
        var firm = g.Where(s => s.IsFirm).ToList();
        return O(("matterID", g.Key), ("fileNumber", m?.FileNumber), ("title", m?.Title ?? "Firm activities"), ("client", m == null ? null : S.ClientOf(m)),
            ("matterType", m?.Type), ("matterCategory", m?.Category), ("chargeableUnits", charge.Sum(s => s.Units ?? 0)),
            ("nonChargeableUnits", firm.Sum(s => s.Units ?? 0)), ("chargeableTimeMins", charge.Sum(s => s.Minutes)),
            ("nonChargeableTimeMins", firm.Sum(s => s.Minutes)), ("feeValue", charge.Sum(s => s.Amount ?? 0)));
    }

    static Obj Outcome(string error) => O(("success", error == null), ("error", error));

    /// <summary>Fills a slip from the add/update arguments; returns an error text or null.</summary>
    string Fill(Slip s, Args a, DateTime day)
    {
        var minutes = a.Int("timeWorkedMinutes") ?? 0;
        if (S.SlipProblem(U, minutes, a.Int("matterId"), a.Int("activityId") is int aid && aid > 0 ? aid : null) is string problem) return problem;
        s.Matter = a.Int("matterId");
        s.Activity = a.Int("activityId") is int act && act > 0 ? act : null;
        s.ActivityText = a.Str("activityString");
        s.ChargeLevel = a.Int("chargeLevelId") ?? (s.Matter != null ? S.ChargeCodes.FirstOrDefault()?.Id : null);
        s.ItemDate = Utc(day);
        s.Minutes = minutes;
        s.Start = a.Int("startTimeSeconds");
        s.Note = a.Str("billingNote");
        s.Rate = a.Dec("chargeRate");
        s.SyncErrorId = null;
        s.SyncError = null;
        S.Price(s, a.Int("timeUnits"), a.Dec("valueAmount"));
        if (a.Bool("shouldSubmit") == true && s.Incomplete) return "An incomplete timeslip cannot be submitted";
        s.Submitted = a.Bool("shouldSubmit") == true;
        return null;
    }

    Slip NewSlip() => S.NewSlip(U);

    Slip Draft(Args a) => MySlips().FirstOrDefault(s => s.Id == a.Int("timesheetId"));

    Obj Tokens(User u)
    {
        var access = S.NewToken(u, "access", TimeSpan.FromSeconds(Store.ExpiresIn));
        var refresh = S.NewToken(u, "refresh", TimeSpan.FromDays(30));
        return O(("accessToken", access), ("refreshToken", refresh), ("expiresIn", Store.ExpiresIn), ("statusCode", 200), ("isError", false));
    }

    static Obj Denied(string error, string description) =>
        O(("expiresIn", 0), ("statusCode", 401), ("isError", true), ("error", error), ("errorDescription", description));

    Obj Interim(User u)
    {
        var code = RandomNumberGenerator.GetInt32(0, 1000000).ToString("D6");
        var token = S.NewToken(u, "interim", TimeSpan.FromMinutes(10), code);
        Console.WriteLine($"one-time code for {u.Email}: {code}");
        return O(("accessToken", token), ("expiresIn", 600), ("statusCode", 200), ("isError", false), ("authenticationMethod", u.Mfa));
    }

    bool TenantOk(Args a) => string.Equals(a.Str("tenantId"), S.Tenant.Id, StringComparison.OrdinalIgnoreCase);

    static bool Toggle(List<int> list, int? id, bool? on)
    {
        if (id is not int value) return false;
        list.Remove(value);
        if (on == true) list.Add(value);
        return true;
    }

    public Obj MutationRoot() => O(
        ("login", F(a =>
        {
            var u = S.Users.FirstOrDefault(x => string.Equals(x.Email, a.Str("userName"), StringComparison.OrdinalIgnoreCase));
            if (!TenantOk(a) || u == null || u.PasswordHash != Store.Hash(a.Str("password")))
                return Denied("invalid_grant", "The user name or password is incorrect.");
            return u.Mfa == null ? Tokens(u) : Interim(u);
        })),
        ("otp", F(a =>
        {
            var token = a.Str("token");
            var u = TenantOk(a) ? S.UserFor(token, "interim") : null;
            if (u == null) return Denied("invalid_token", "The sign-in has expired; sign in again.");
            if (S.Tokens[token].Otp != a.Str("otp")) return Denied("invalid_otp", "The code is incorrect.");
            S.Tokens.Remove(token);
            var reply = Tokens(u);
            reply["authenticationMethod"] = u.Mfa;
            return reply;
        })),
        ("resendOtp", F(a =>
        {
            var token = a.Str("token");
            var u = TenantOk(a) ? S.UserFor(token, "interim") : null;
            if (u == null) return Denied("invalid_token", "The sign-in has expired; sign in again.");
            S.Tokens.Remove(token);
            return Interim(u);
        })),
        ("refreshToken", F(a =>
        {
            var token = a.Str("refreshToken");
            var u = TenantOk(a) ? S.UserFor(token, "refresh") : null;
            if (u == null) return Denied("invalid_grant", "The refresh token is unknown or expired.");
            S.Tokens.Remove(token);
            return Tokens(u);
        })),
        ("requestNewPassword", F(a =>
        {
            var u = TenantOk(a) ? S.Users.FirstOrDefault(x => string.Equals(x.Email, a.Str("email"), StringComparison.OrdinalIgnoreCase)) : null;
            if (u != null) Console.WriteLine($"password reset mail for {u.Email}");
            return u != null;
        })),
        ("changePassword", F(a =>
        {
            if (U.PasswordHash != Store.Hash(a.Str("oldPassword"))) return O(("statusCode", 1), ("message", "The current password is incorrect."));
            if (string.IsNullOrWhiteSpace(a.Str("newPassword")) || a.Str("newPassword").Length < 6)
                return O(("statusCode", 2), ("message", "The new password must have at least 6 characters."));
            U.PasswordHash = Store.Hash(a.Str("newPassword"));
            U.ChangePassword = false;
            return O(("statusCode", 0), ("message", "Password changed."));
        })),
        ("registerForPushNotifications", F(a =>
        {
            U.Devices.Add($"{a.Str("notificationChannel")}:{a.Str("deviceHandle")}");
            return true;
        })),
        ("updateLocalSettings", F(a =>
        {
            // The app sends its whole local settings each time (unset ones left out), so they replace
            // the stored copy; an empty one (reset all settings) clears it.
            U.Local[a.Str("appType") ?? ""] = JsonNode.Parse(a.Str("settingsJson") ?? "{}").AsObject().ToJsonString(Program.Json);
            return true;
        })),
        ("updateTimeMenuButtons", F(a => SetOverride("activityButtons", a.Str("activityButtonsJson")))),
        ("updateMobileMenuButtons", F(a => SetOverride("menuButtons", a.Str("menuButtonsJson")))),
        ("updateConnectMenuButtons", F(a => SetOverride("connectMenuButtons", a.Str("menuButtonsJson")))),
        ("addNewTimeslip", F(a =>
        {
            var s = NewSlip();
            var error = Fill(s, a, a.Date("itemDate") ?? DateTime.UtcNow);
            if (error == null) S.Timeslips.Add(s);
            return Outcome(error);
        })),
        ("addTimeslipRange", F(a =>
        {
            var slips = new List<Slip>();
            // One slip per working day, as the app's date-range page counts them.
            foreach (var day in Days(a).Where(d => d.DayOfWeek is not (DayOfWeek.Saturday or DayOfWeek.Sunday)))
            {
                var s = NewSlip();
                s.Id += slips.Count;
                if (Fill(s, a, day) is string error) return Outcome(error);
                slips.Add(s);
            }
            S.Timeslips.AddRange(slips);
            return Outcome(slips.Count == 0 ? "The date range is empty" : null);
        })),
        ("updateTimeslip", F(a =>
        {
            var s = Draft(a);
            if (s == null || s.Submitted) return Outcome(s == null ? "Timeslip not found" : "A submitted timeslip cannot be changed");
            var copy = s.Copy();
            var error = Fill(copy, a, a.Date("itemDate") ?? s.ItemDate);
            if (error == null) S.Timeslips[S.Timeslips.IndexOf(s)] = copy;
            return Outcome(error);
        })),
        ("deleteTimeslip", F(a =>
        {
            var s = Draft(a);
            if (s == null || s.Submitted) return Outcome(s == null ? "Timeslip not found" : "A submitted timeslip cannot be deleted");
            S.Timeslips.Remove(s);
            return Outcome(null);
        })),
        ("submitExistingTimeslip", F(a => Outcome(Submit(Draft(a))))),
        ("submitMultipleTimeslips", F(a => a.Ints("timesheetIds").Select(id => Submit(MySlips().FirstOrDefault(s => s.Id == id))).ToList().All(e => e == null))),
        ("updateActivityAsFavourite", F(a => Toggle(U.FavActivities, a.Int("activityId"), a.Bool("shouldFavourite")))),
        ("updateMatterAsFavourite", F(a => Toggle(U.FavMatters, a.Int("matterId"), a.Bool("shouldFavourite")))),
        ("updatePartyAsFavourite", F(a => Toggle(U.FavParties, a.Int("nameId"), a.Bool("shouldFavourite")))),
        ("createPendingComment", F(a =>
        {
            var m = S.VisibleMatters(U).FirstOrDefault(x => x.Id == a.Int("matterId"));
            if (m == null) return false;
            var internalNote = U.IsStaff && a.Bool("isInternal") == true;
            m.Messages.Add(new Msg { OwnerId = m.Id, Subject = a.Str("subject"), Text = a.Str("comment"), EnteredBy = U.FriendlyName, Date = DateTime.UtcNow,
                Source = !U.IsStaff ? 0 : internalNote ? 1 : 2, IsInternal = internalNote, Pending = true });
            return true;
        })),
        ("createPendingPartyComment", F(a =>
        {
            var p = S.Party(a.Int("nameId"));
            if (p == null) return false;
            p.Messages.Add(new Msg { OwnerId = p.Id, Subject = a.Str("subject"), Text = a.Str("comment"), EnteredBy = U.FriendlyName,
                Reference = a.Str("reference") ?? S.Matter(a.Int("matterId"))?.FileNumber, Date = DateTime.UtcNow, Pending = true });
            return true;
        })),
        ("addUserMatterAccessActivity", F(a => Access('M', a.Int("matterId")))),
        ("addUserPartyAccessActivity", F(a => Access('P', a.Int("nameId")))),
        ("createLead", F(a =>
        {
            if (string.IsNullOrWhiteSpace(a.Str("firstName") + a.Str("lastName") + a.Str("organisation"))) return Outcome("A lead needs a name or an organisation");
            if (S.Leads.Any(l => Equals(l["leadGuid"], a.Str("leadGuid")))) return Outcome("The lead exists already");
            S.Leads.Add(new Dictionary<string, object>(a, StringComparer.OrdinalIgnoreCase) { ["createdBy"] = U.UserId });
            return Outcome(null);
        })),
        ("assignStaffToLead", F(a =>
        {
            var lead = S.Leads.FirstOrDefault(l => Equals(l["leadGuid"], a.Str("leadGuid")));
            if (lead == null) return Outcome("Lead not found");
            if (!S.Users.Any(u => u.UserId == a.Str("assignedTo"))) return Outcome("Unknown user");
            foreach (var key in new[] { "assignedTo", "assignedBy", "dateAssigned", "followUpDueDate" }) lead[key] = a.Get(key);
            return Outcome(null);
        })));

    bool SetOverride(string key, string json)
    {
        U.Overrides[key] = json;
        return true;
    }

    string Submit(Slip s)
    {
        if (s == null) return "Timeslip not found";
        if (s.Incomplete) return "An incomplete timeslip cannot be submitted";
        s.Submitted = true;
        return null;
    }

    string Access(char kind, int? id)
    {
        if (id is not int value || (kind == 'M' ? S.Matter(value) == null : S.Party(value) == null)) throw new Exception("Not found");
        var at = DateTime.UtcNow;
        U.Access.Add((kind, value, at));
        return at.ToString("o");
    }
}
