// Stand-in for the firm's command service: one handler for each command and query part 003's client sends,
// computed from the store for the signed-in user. Services.cs hands them the messages through 003's mediators.
using System.Reactive.Linq;
using BelvoVio.GraphQL.App;
using MelnoMex.BelvoVio.Client.App;
using MelnoMex.BelvoVio.Client.App.Matter.Commands;
using MelnoMex.BelvoVio.Client.App.Matter.Model;
using MelnoMex.BelvoVio.Client.App.Matter.Queries;
using MelnoMex.BelvoVio.Client.App.Matter.Read;
using MelnoMex.BelvoVio.Client.App.Name.Commands;
using MelnoMex.BelvoVio.Client.App.Name.Model;
using MelnoMex.BelvoVio.Client.App.User.Model;
using MelnoMex.BelvoVio.Client.Commands;
using MelnoMex.BelvoVio.Domain.Client;
using MelnoMex.BelvoVio.Domain.Client.Timesheet.Commands;
using MelnoMex.BelvoVio.Domain.Client.Timesheet.Model;
using MelnoMex.BelvoVio.Domain.Client.Timesheet.Queries;
using MelnoMex.BelvoVio.Domain.Client.User.Commands;
using MelnoMex.BelvoVio.Domain.Client.User.Queries;
using MelnoMex.BelvoVio.Client.App.User.Commands;
using MelnoMex.BelvoVio.Client.App.Timesheet.Commands;
using MelnoMex.BelvoVio.Client.App.Timesheet.Queries;
using MelnoMex.BelvoVio.Domain.Client.App.Firm.Model;
using MelnoMex.BelvoVio.Domain.Client.App.Firm.Queries;
using MelnoMex.BelvoVio.Domain.Data.Commands;
using MelnoMex.BelvoVio.Domain.Data.Querys;
using MelnoMex.BelvoVio.Domain.Events;
using MelnoMex.BelvoVio.Domain.Timesheet.Queries;
using MelnoMex.Interfaces.Client.Configuration;
using MelnoMex.Interfaces.Client.Reactive;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BelvoVioServer;

public class Handlers :
    IDomainQueryHandler<LookupMatterSummaries, Continuation<RvMatterSummary[]>>,
    IDomainQueryHandler<LookupMatterDetails, RjMatter>,
    IDomainQueryHandler<LookupMatterMessages, RvMessage[]>,
    IDomainQueryHandler<LookupMatterDocuments, RvDocument[]>,
    IDomainQueryHandler<LookupNameDetails, RjName>,
    IDomainQueryHandler<LookupNameMessages, RvMessage[]>,
    IDomainQueryHandler<LookupNameDocuments, RvDocument[]>,
    IDomainQueryHandler<LookupStaffDetails, RjStaffDetail>,
    IDomainQueryHandler<LookupUserAccountInfo, RvUserAccountInfo>,
    IDomainQueryHandler<LookupUserSettings, SettingMeta[]>,
    IDomainQueryHandler<LookupFirmSettings, SettingMeta[]>,
    IDomainQueryHandler<LookupTimesRecordingSettings, SettingMeta[]>,
    IDomainQueryHandler<LookupNoteSubjects, RvNoteSubject[]>,
    IDomainQueryHandler<LookupChargeLevelOptions, RvChargeLevelOption[]>,
    IDomainQueryHandler<LookupRecentTimeslipNarratives, RvRecentTimeslipNarrative[]>,
    IDomainQueryHandler<LookupDefaultTimeslipNarratives, RvDefaultTimeslipNarrative[]>,
    IDomainQueryHandler<LookupTimeslips, Continuation<RvTimeslip[]>>,
    IDomainQueryHandler<LookupTimesheetSummary, RvTimesheetSummary[]>,
    IDomainCommandHandler<CreateTimeslip, int>,
    IDomainCommandHandler<CreateAndSubmitTimeslip, int>,
    IDomainCommandHandler<UpdateTimeslip, bool>,
    IDomainCommandHandler<UpdateAndSubmitTimeslip, bool>,
    IDomainCommandHandler<SubmitTimeslip, bool>,
    IDomainCommandHandler<RemoveTimeslip, bool>,
    IDomainCommandHandler<FavouriteMatterCmd, bool>,
    IDomainCommandHandler<FavouritePartyCmd, bool>,
    IDomainCommandHandler<AttachMatterMessageCmd, long>,
    IDomainCommandHandler<AttachPartyMessageCmd, long>,
    IDomainCommandHandler<GetTemporaryLinkToDocumentCmd, string>,
    IDomainCommandHandler<ResetPassword, bool>,
    IDomainCommandHandler<RecordAppEvents, bool>,
    IDomainQueryHandler<LookupStaffSummaries, Continuation<RvStaffSummary[]>>,
    IDomainCommandHandler<ChangePassword, bool>,
    IDomainQueryHandler<LookupTimeslipActivitiesForUser, RvActvityForUser[]>,
    IDomainCommandHandler<UpdateActivityAsFavourite, bool>,
    IDomainQueryHandler<CalculateTimesheetStatistics, RvTimesheetStatistic[]>,
    IDomainQueryHandler<CalculateMatterTimesheetStatistics, RvMatterTimeslip[]>,
    IDomainQueryHandler<LookupServiceConfiguration, TenantServicesConfiguration>
{
    readonly Store S;
    readonly User U;
    readonly string Base;

    public Handlers(Store store, User user, string baseUrl) { S = store; U = user; Base = baseUrl; }

    /// <summary>The client's type filled from plain values (its setters are private), as its JSON reader fills it.</summary>
    static T As<T>(object values) => JObject.FromObject(values).ToObject<T>(JsonSerializer.Create(TenantDomainEventExtensions.DefaultSettings));

    static IObservable<T> Answer<T>(T value) => Observable.Return(value);

    static IObservable<DomainCommandResult<T>> Done<T>(T result, string error = null) =>
        Observable.Return(new DomainCommandResult<T>(result, null, error == null ? null : new Exception(error)));

    static Continuation<T[]> Page<T>(IEnumerable<T> items, ContinuationToken token)
    {
        token ??= new ContinuationToken();
        var all = items.ToList();
        token.TotalCount = all.Count;
        return new Continuation<T[]>(all.Skip(token.StartIndex).Take(token.PageSize).ToArray(), token);
    }

    Matter MatterNumbered(string fileNumber) =>
        S.VisibleMatters(U).FirstOrDefault(m => m.FileNumber == fileNumber) ?? throw new Exception($"Matter {fileNumber} not found");

    Party PartyKeyed(string nameKey) =>
        S.Parties.FirstOrDefault(p => p.Id.ToString() == nameKey && (p.Kind == "Staff" || S.VisibleParties(U).Contains(p))) ?? throw new Exception($"Party {nameKey} not found");

    // Matters

    public IObservable<Continuation<RvMatterSummary[]>> Handle(LookupMatterSummaries q)
    {
        var matters = S.VisibleMatters(U).Where(m => q.Show == LookupMatterSummaries.FilterOptionsStatus.All
            || (m.Status == "Current") == (q.Show == LookupMatterSummaries.FilterOptionsStatus.Current));
        if (!string.IsNullOrEmpty(q.NameKey)) matters = matters.Where(m => S.PartiesOn(m).Any(id => id.ToString() == q.NameKey));
        if (!string.IsNullOrEmpty(q.Filter))
            matters = matters.Where(m => new[] { m.FileNumber, m.Title, S.ClientOf(m) }.Any(v => v?.Contains(q.Filter, StringComparison.OrdinalIgnoreCase) == true));
        var access = U.Access.Where(a => a.Kind == 'M').GroupBy(a => a.Id).ToDictionary(g => g.Key, g => g.Max(a => a.At));
        if (q.LookupType == LookupMatterSummaries.FilterOptionsType.Recent) matters = matters.Where(m => access.ContainsKey(m.Id));
        if (q.LookupType == LookupMatterSummaries.FilterOptionsType.Favourite) matters = matters.Where(m => U.FavMatters.Contains(m.Id));
        matters = q.Sequence switch
        {
            LookupMatterSummaries.SequenceOptions.FileNumber => matters.OrderBy(m => m.FileNumber),
            LookupMatterSummaries.SequenceOptions.RecentAccess => matters.OrderByDescending(m => access.GetValueOrDefault(m.Id)),
            _ => matters.OrderByDescending(m => m.LastUpdate)
        };
        return Answer(Page(matters.Select(m => new RvMatterSummary(m.Id, m.FileNumber, m.Type, m.Category, S.ClientOf(m))
        {
            Title = m.Title, Description = m.Description, Stage = m.Stage, Status = m.Status, State = m.State, Property = m.Property,
            InProgress = m.Status == "Current", IsFavourite = U.FavMatters.Contains(m.Id), LastUpdate = DateTime.UtcNow.Date.AddDays(m.LastUpdate),
            LastAccess = access.TryGetValue(m.Id, out var at) ? at : null, NextAction = m.NextDue
        }), q.Continuation));
    }

    public IObservable<RjMatter> Handle(LookupMatterDetails q)
    {
        var m = MatterNumbered(q.Filenumber);
        return Answer(As<RjMatter>(new
        {
            m.FileNumber,
            Details = new
            {
                ID = m.Id, m.FileNumber, m.Title, m.Description, MatterCategory = m.Category, MatterType = m.Type, m.Status, m.FileLocation,
                LastUpdate = DateTime.UtcNow.Date.AddDays(m.LastUpdate), InProgress = m.Status == "Current", m.State, m.Stage, m.Property
            }
        }));
    }

    RvMessage[] Messages(IEnumerable<Msg> messages, string key) => messages.Where(x => U.IsStaff || !x.IsInternal).OrderByDescending(x => x.Date)
        .Select(x => As<RvMessage>(new { UserName = x.EnteredBy, x.EnteredBy, x.IsInternal, PublishedByInternal = x.Source != 0, Timestamp = x.Date, LastUpdate = x.Date,
            x.Subject, Message = x.Text, MessageKey = key })).ToArray();

    static string DocumentName(Doc d) => $"{d.Id}-{d.Title}.{d.Type}";

    static RvDocument[] Documents(IEnumerable<Doc> documents, string fileNumber) => documents.OrderByDescending(d => d.Created)
        .Select(d => As<RvDocument>(new { FileNumber = fileNumber, d.Title, Name = DocumentName(d), d.Type, CreationDate = d.Created, LastUpdate = d.Created })).ToArray();

    public IObservable<RvMessage[]> Handle(LookupMatterMessages q) => Answer(Messages(MatterNumbered(q.Filenumber).Messages, q.Filenumber));

    public IObservable<RvDocument[]> Handle(LookupMatterDocuments q) => Answer(Documents(MatterNumbered(q.Filenumber).Documents, q.Filenumber));

    // Parties and staff

    public IObservable<RjName> Handle(LookupNameDetails q)
    {
        var p = PartyKeyed(q.NameKey);
        var organisation = p.Kind == "Organisation";
        var matters = S.VisibleMatters(U).Where(m => S.PartiesOn(m).Contains(p.Id)).ToList();
        return Answer(new RjName
        {
            ID = p.Id, IsOrganisation = organisation, MatterCount = matters.Count,
            IsClient = matters.Any(m => S.PartiesOn(m, "Clients").Contains(p.Id)),
            Individual = organisation ? new List<RjIndividual>() : new List<RjIndividual> { Individual(p, new RjIndividual()) },
            Organisation = organisation ? new List<RjOrganisation> { new RjOrganisation { ID = p.Id, Name = p.LongName, ACN = p.ACN, ABN = p.ABN, OrganisationType = p.OrganisationType, BusinessType = p.BusinessType } } : new List<RjOrganisation>()
        });
    }

    static T Individual<T>(Party p, T i) where T : RjIndividual
    {
        i.ID = p.Id; i.DisplayName = p.DisplayName; i.FirstName = p.FirstName; i.MiddleName = p.MiddleName; i.LastName = p.LastName;
        i.Title = p.Title; i.DateOfBirth = p.DateOfBirth;
        return i;
    }

    public IObservable<RvMessage[]> Handle(LookupNameMessages q) => Answer(Messages(PartyKeyed(q.NameKey).Messages, q.NameKey));

    public IObservable<RvDocument[]> Handle(LookupNameDocuments q) => Answer(Documents(PartyKeyed(q.NameKey).Documents, null));

    public IObservable<RjStaffDetail> Handle(LookupStaffDetails q)
    {
        var p = PartyKeyed(q.NameKey);
        if (p.Kind != "Staff") throw new Exception($"{q.NameKey} is not a member of staff");
        return Answer(Individual(p, new RjStaffDetail { Qualifications = p.Qualification, IsActive = p.IsActive }));
    }

    // The user and the firm

    public IObservable<RvUserAccountInfo> Handle(LookupUserAccountInfo q) =>
        Answer(As<RvUserAccountInfo>(new { ChangePasswordReminder = U.ChangePassword, Active = true, Logo = $"{Base}/files/logo", FirmName = S.Tenant.Firm["name"] }));

    /// <summary>A setting the user has set is theirs to change; one the firm set for them is not.</summary>
    public IObservable<SettingMeta[]> Handle(LookupUserSettings q) => Answer(U.Local.Select(kv => new SettingMeta { Name = kv.Key, Value = kv.Value, CanOverride = true })
        .Concat(U.Overrides.Select(kv => new SettingMeta { Name = kv.Key, Value = kv.Value, CanOverride = false })).ToArray());

    /// <summary>The firm's settings by their words ("currencySymbol" is "Currency Symbol"); the firm's to change.</summary>
    public IObservable<SettingMeta[]> Handle(LookupFirmSettings q) => Answer(S.Tenant.Settings.Select(kv => new SettingMeta
        { Name = string.Concat(kv.Key.Select((c, i) => i == 0 ? char.ToUpperInvariant(c).ToString() : char.IsUpper(c) ? " " + c : c.ToString())), Value = kv.Value, CanOverride = false }).ToArray());

    /// <summary>The firm's timesheet settings ("unitsPerHour" is "UnitsPerHour"), with the user's own overrides; each may be changed on the phone.</summary>
    public IObservable<SettingMeta[]> Handle(LookupTimesRecordingSettings q) => Answer(S.Tenant.Settings.Concat(U.Overrides).GroupBy(kv => kv.Key)
        .Select(g => new SettingMeta { Name = char.ToUpperInvariant(g.Key[0]) + g.Key[1..], Value = g.Last().Value, CanOverride = true }).ToArray());

    public IObservable<RvNoteSubject[]> Handle(LookupNoteSubjects q) => Answer(S.Tenant.NoteSubjects.Select((s, i) => As<RvNoteSubject>(new { ID = i + 1, StringValue = s })).ToArray());

    public IObservable<RvChargeLevelOption[]> Handle(LookupChargeLevelOptions q) => Answer(S.ChargeCodes.Select(c => As<RvChargeLevelOption>(new { c.Id, StringValue = c.Description })).ToArray());

    public IObservable<RvDefaultTimeslipNarrative[]> Handle(LookupDefaultTimeslipNarratives q) =>
        Answer(S.Tenant.Narratives.Select((n, i) => As<RvDefaultTimeslipNarrative>(new { ID = i + 1, StringValue = n })).ToArray());

    /// <summary>The user's own notes on their timeslips, one each, newest first.</summary>
    public IObservable<RvRecentTimeslipNarrative[]> Handle(LookupRecentTimeslipNarratives q) => Answer(MySlips().Where(s => !string.IsNullOrEmpty(s.Note))
        .OrderByDescending(s => s.ItemDate).GroupBy(s => s.Note).Select(g => new RvRecentTimeslipNarrative
            { NameID = U.StaffId ?? 0, EnteredBy = U.StaffId, Text = g.Key, TextDate = g.First().ItemDate, LastUpdate = g.First().ItemDate }).ToArray());

    // Timeslips

    IEnumerable<Slip> MySlips() => S.Timeslips.Where(s => s.UserId == U.UserId);

    IEnumerable<Slip> Filtered(DateTime? from, DateTime? to, LookupTimeslips.FilterOptions? filter) => MySlips()
        .Where(s => (from == null || s.ItemDate >= from.Value.Date) && (to == null || s.ItemDate <= to.Value.Date))
        .Where(s => filter == LookupTimeslips.FilterOptions.Incomplete ? s.Incomplete : filter != LookupTimeslips.FilterOptions.NotSynced || !s.Submitted);

    RvTimeslip View(Slip s)
    {
        var m = S.Matter(s.Matter);
        return As<RvTimeslip>(new
        {
            ID = s.Id, MatterID = s.Matter, m?.FileNumber, MatterCategory = m?.Category, MatterType = m?.Type, m?.Title, ActivityID = s.Activity,
            ActivityDescription = S.Activities.FirstOrDefault(a => a.Id == s.Activity)?.Description ?? s.ActivityText, ChargeLevelID = s.ChargeLevel,
            ChargeLevelDescription = S.ChargeCodes.FirstOrDefault(c => c.Id == s.ChargeLevel)?.Description, Client = m == null ? null : S.ClientOf(m),
            s.ItemDate, StartTime = s.Start == null ? (TimeSpan?)null : TimeSpan.FromSeconds(s.Start.Value),
            EndTime = s.Start == null ? (TimeSpan?)null : TimeSpan.FromSeconds(s.Start.Value + s.Minutes * 60), TimeWorked = TimeSpan.FromMinutes(s.Minutes),
            s.Amount, s.Units, s.Note, IsSynced = s.Submitted, IsSubmitted = s.Submitted, IsIncomplete = s.Incomplete,
            SyncErrorID = s.SyncErrorId, SyncErrorDescription = s.SyncError
        });
    }

    public IObservable<Continuation<RvTimeslip[]>> Handle(LookupTimeslips q) =>
        Answer(Page(Filtered(q.From, q.To, q.Filter).OrderByDescending(s => s.ItemDate).ThenByDescending(s => s.Id).Select(View), q.Paging));

    /// <summary>One summary a day that has timeslips: the time worked, and whether any failed to reach the practice system.</summary>
    public IObservable<RvTimesheetSummary[]> Handle(LookupTimesheetSummary q) => Answer(Filtered(q.From, q.To ?? q.From, q.Filter).GroupBy(s => s.ItemDate).OrderBy(g => g.Key)
        .Select(g => new RvTimesheetSummary(g.Key, g.Any(s => s.SyncError != null), TimeSpan.FromMinutes(g.Sum(s => s.Minutes)))).ToArray());

    /// <summary>Fills a slip from the client's; returns an error text or null (the rules the GraphQL side keeps).</summary>
    string Fill(Slip s, RvTimeslip t, bool submit)
    {
        var minutes = (int)t.TimeWorked.TotalMinutes;
        if (!U.IsStaff) return "Only staff record time";
        if (S.SlipProblem(U, minutes, t.MatterID, t.ActivityID) is string problem) return problem;
        s.Matter = t.MatterID;
        s.Activity = t.ActivityID;
        s.ChargeLevel = t.ChargeLevelID ?? (s.Matter != null ? S.ChargeCodes.FirstOrDefault()?.Id : null);
        s.ItemDate = DateTime.SpecifyKind(t.ItemDate.Date, DateTimeKind.Utc);
        s.Minutes = minutes;
        s.Start = t.StartTime == null ? null : (int)t.StartTime.Value.TotalSeconds;
        s.Note = t.Note;
        s.Rate = null;
        S.Price(s, t.Units, null);
        if (submit && s.Incomplete) return "An incomplete timeslip cannot be submitted";
        s.Submitted = submit;
        return null;
    }

    IObservable<DomainCommandResult<int>> Create(RvTimeslip t, bool submit)
    {
        var s = S.NewSlip(U);
        var error = Fill(s, t, submit);
        if (error == null) S.Timeslips.Add(s);
        return Done(error == null ? s.Id : 0, error);
    }

    IObservable<DomainCommandResult<bool>> Update(RvTimeslip t, bool submit)
    {
        var s = MySlips().FirstOrDefault(x => x.Id == t.ID);
        if (s == null || s.Submitted) return Done(false, s == null ? "Timeslip not found" : "A submitted timeslip cannot be changed");
        var copy = s.Copy();
        var error = Fill(copy, t, submit);
        if (error == null) S.Timeslips[S.Timeslips.IndexOf(s)] = copy;
        return Done(error == null, error);
    }

    public IObservable<DomainCommandResult<int>> Handle(CreateTimeslip c) => Create(c.Timeslip, false);

    public IObservable<DomainCommandResult<int>> Handle(CreateAndSubmitTimeslip c) => Create(c.Timeslip, true);

    public IObservable<DomainCommandResult<bool>> Handle(UpdateTimeslip c) => Update(c.Timeslip, false);

    public IObservable<DomainCommandResult<bool>> Handle(UpdateAndSubmitTimeslip c) => Update(c.Timeslip, true);

    public IObservable<DomainCommandResult<bool>> Handle(SubmitTimeslip c)
    {
        var s = MySlips().FirstOrDefault(x => x.Id == c.Timeslip.ID);
        var error = s == null ? "Timeslip not found" : s.Submitted ? "The timeslip is already submitted" : s.Incomplete ? "An incomplete timeslip cannot be submitted" : null;
        if (error == null) s.Submitted = true;
        return Done(error == null, error);
    }

    public IObservable<DomainCommandResult<bool>> Handle(RemoveTimeslip c)
    {
        var s = MySlips().FirstOrDefault(x => x.Id == c.Timeslip.ID);
        var error = s == null ? "Timeslip not found" : s.Submitted ? "A submitted timeslip cannot be deleted" : null;
        if (error == null) S.Timeslips.Remove(s);
        return Done(error == null, error);
    }

    // Favourites, notes and document links

    static bool Toggle(List<int> list, int id, bool on)
    {
        list.Remove(id);
        if (on) list.Add(id);
        return true;
    }

    public IObservable<DomainCommandResult<bool>> Handle(FavouriteMatterCmd c) => Done(Toggle(U.FavMatters, MatterNumbered(c.FileNumber).Id, c.ShouldFavourite));

    public IObservable<DomainCommandResult<bool>> Handle(FavouritePartyCmd c) => Done(Toggle(U.FavParties, PartyKeyed(c.NameKey).Id, c.ShouldFavourite));

    /// <summary>Adds the note (internal only from staff) and answers how many notes the owner now has.</summary>
    long Attach(int owner, List<Msg> messages, string subject, string text, bool isInternal)
    {
        var internalNote = U.IsStaff && isInternal;
        messages.Add(new Msg { OwnerId = owner, Subject = subject, Text = text, EnteredBy = U.FriendlyName, Date = DateTime.UtcNow,
            Source = !U.IsStaff ? 0 : internalNote ? 1 : 2, IsInternal = internalNote, Pending = true });
        return messages.Count;
    }

    public IObservable<DomainCommandResult<long>> Handle(AttachMatterMessageCmd c)
    {
        var m = MatterNumbered(c.FileNumber);
        return Done(Attach(m.Id, m.Messages, c.Subject, c.Message, c.IsInternal));
    }

    public IObservable<DomainCommandResult<long>> Handle(AttachPartyMessageCmd c)
    {
        var p = PartyKeyed(c.NameKey);
        return Done(Attach(p.Id, p.Messages, c.Subject, c.Message, c.IsInternal));
    }

    public IObservable<DomainCommandResult<string>> Handle(GetTemporaryLinkToDocumentCmd c)
    {
        var doc = S.VisibleMatters(U).SelectMany(m => m.Documents).Concat(S.VisibleParties(U).SelectMany(p => p.Documents)).FirstOrDefault(d => DocumentName(d) == c.DocumentName);
        return Done(doc == null ? null : $"{Base}/files/doc/{doc.Id}", doc == null ? $"Document {c.DocumentName} not found" : null);
    }

    // Anonymous: a reset mail for a known user of the tenant (the answer does not tell whether one was sent).
    public IObservable<DomainCommandResult<bool>> Handle(ResetPassword c)
    {
        var u = string.Equals(c.Tenant, S.Tenant.Id, StringComparison.OrdinalIgnoreCase)
            ? S.Users.FirstOrDefault(x => string.Equals(x.Email, c.Email ?? c.UserName, StringComparison.OrdinalIgnoreCase)) : null;
        if (u != null) Console.WriteLine($"password reset mail for {u.Email}");
        return Done(true);
    }

    public IObservable<DomainCommandResult<bool>> Handle(RecordAppEvents c)
    {
        foreach (var e in c.Events ?? new Tuple<string, string, DateTime>[0])
            S.Telemetry.Add($"{e.Item3:o} {c.AppName} {c.AppVersion} {c.DeviceOS} {c.DeviceName} {U.Email} {e.Item1} {e.Item2}");
        return Done(true);
    }

    public IObservable<Continuation<RvStaffSummary[]>> Handle(LookupStaffSummaries q) => Answer(Page(S.Parties
        .Where(p => p.Kind == "Staff" && new[] { p.FirstName, p.LastName, p.StaffCode }.Any(v => string.IsNullOrEmpty(q.Filter) || v?.Contains(q.Filter, StringComparison.OrdinalIgnoreCase) == true))
        .OrderBy(p => p.LastName).Select(p => As<RvStaffSummary>(new { ID = p.Id, Name = p.DisplayName, p.FirstName, p.MiddleName, p.LastName })), q.Continuation));

    /// <summary>The rules the GraphQL side keeps: the current password, and at least 6 characters.</summary>
    public IObservable<DomainCommandResult<bool>> Handle(ChangePassword c)
    {
        var error = U.PasswordHash != Store.Hash(c.OldPassword) ? "The current password is incorrect."
            : (c.NewPassword ?? "").Length < 6 ? "The new password must have at least 6 characters." : null;
        if (error == null) { U.PasswordHash = Store.Hash(c.NewPassword); U.ChangePassword = false; }
        return Done(error == null, error);
    }

    public IObservable<RvActvityForUser[]> Handle(LookupTimeslipActivitiesForUser q) => Answer(S.Activities
        .Select(a => new RvActvityForUser { ID = a.Id, StringValue = a.Description, IsVIP = U.FavActivities.Contains(a.Id) }).ToArray());

    public IObservable<DomainCommandResult<bool>> Handle(UpdateActivityAsFavourite c) => S.Activities.Any(a => a.Id == c.ActivityID)
        ? Done(Toggle(U.FavActivities, c.ActivityID, c.ShouldFavourite)) : Done(false, "Unknown activity");

    /// <summary>One statistic a day of the range (today when none), counted as the GraphQL side counts them.</summary>
    public IObservable<RvTimesheetStatistic[]> Handle(CalculateTimesheetStatistics q)
    {
        var from = (q.From ?? DateTime.UtcNow).Date;
        var days = Enumerable.Range(0, Math.Min(366, (int)((q.To ?? from).Date - from).TotalDays + 1)).Select(i => from.AddDays(i));
        return Answer(days.Select(d =>
        {
            var day = Resolvers.DayStatistic(d, MySlips().Where(s => s.ItemDate == d).ToList());
            day["date"] = d;
            return As<RvTimesheetStatistic>(day);
        }).ToArray());
    }

    public IObservable<RvMatterTimeslip[]> Handle(CalculateMatterTimesheetStatistics q) => Answer(Filtered(q.From, q.To, LookupTimeslips.FilterOptions.All)
        .GroupBy(s => s.Matter).OrderBy(g => g.Key).Select(g => As<RvMatterTimeslip>(new Resolvers(S, U, Base).MatterStatistic(g))).ToArray());

    // Anonymous: where the tenant's services live.
    public IObservable<TenantServicesConfiguration> Handle(LookupServiceConfiguration q) => string.Equals(q.Tenant, S.Tenant.Id, StringComparison.OrdinalIgnoreCase)
        ? Answer(As<TenantServicesConfiguration>(Services.HostsOf(q.Tenant, Base))) : throw new Exception($"Tenant {q.Tenant} not found");
}
