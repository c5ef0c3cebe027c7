// Stand-in for the app's server: a small GraphQL executor. The query text is parsed with
// GraphQL-Parser and its selection sets are walked over Obj trees built by the resolvers.
using System.Collections;
using System.Globalization;
using GraphQLParser;
using GraphQLParser.AST;

namespace BelvoVioServer;

/// <summary>An object node: field name (case-insensitive) to value, or to a Func&lt;Args, object&gt; run when selected.</summary>
public class Obj : Dictionary<string, object>
{
    public Obj(string type = null) : base(StringComparer.OrdinalIgnoreCase) { Type = type; }
    public string Type { get; }
}

/// <summary>The literal arguments of one field.</summary>
public class Args : Dictionary<string, object>
{
    public Args() : base(StringComparer.OrdinalIgnoreCase) { }
    public object Get(string name) => TryGetValue(name, out var v) ? v : null;
    public string Str(string name) => Get(name)?.ToString();
    public int? Int(string name) => Get(name) is object v ? Convert.ToInt32(v, CultureInfo.InvariantCulture) : null;
    public decimal? Dec(string name) => Get(name) is object v ? Convert.ToDecimal(v, CultureInfo.InvariantCulture) : null;
    public bool? Bool(string name) => Get(name) as bool?;
    public DateTime? Date(string name) => Str(name) is string s
        ? DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal) : null;
    public List<int> Ints(string name) => (Get(name) as List<object>)?.Select(o => Convert.ToInt32(o)).ToList() ?? new List<int>();
}

public static class Executor
{
    public class Result
    {
        public Dictionary<string, object> Data;
        public List<string> Errors = new();
    }

    public static GraphQLOperationDefinition Operation(string query) =>
        Parser.Parse(query).Definitions.OfType<GraphQLOperationDefinition>().First();

    public static IEnumerable<string> RootFields(GraphQLOperationDefinition op) =>
        op.SelectionSet.Selections.OfType<GraphQLField>().Select(f => f.Name.StringValue);

    public static Result Run(GraphQLOperationDefinition op, Obj root)
    {
        var result = new Result();
        result.Data = (Dictionary<string, object>)Project(root, op.SelectionSet, result);
        return result;
    }

    static object Project(object value, GraphQLSelectionSet set, Result result)
    {
        if (value == null || set == null) return value is Obj ? null : value;
        if (value is Obj obj)
        {
            var fields = new Dictionary<string, object>();
            Walk(obj, set, fields, result);
            return fields;
        }
        if (value is IEnumerable list && value is not string)
            return list.Cast<object>().Select(v => Project(v, set, result)).ToList();
        return value;
    }

    static void Walk(Obj obj, GraphQLSelectionSet set, Dictionary<string, object> fields, Result result)
    {
        foreach (var selection in set.Selections)
        {
            if (selection is GraphQLInlineFragment fragment)
            {
                if (fragment.TypeCondition == null || fragment.TypeCondition.Type.Name.StringValue == obj.Type)
                    Walk(obj, fragment.SelectionSet, fields, result);
                continue;
            }
            if (selection is not GraphQLField field) continue;
            var name = field.Name.StringValue;
            var key = field.Alias?.Name.StringValue ?? name;
            object value;
            try
            {
                value = name == "__typename" ? obj.Type : obj.TryGetValue(name, out var v) ? v : null;
                if (value is Func<Args, object> resolve) value = resolve(ArgsOf(field));
            }
            catch (Exception e)
            {
                result.Errors.Add(e.Message);
                value = null;
            }
            if (fields.TryGetValue(key, out var seen) && seen is Dictionary<string, object> merged && value is Obj more)
                Walk(more, field.SelectionSet, merged, result);
            else
                fields[key] = Project(value, field.SelectionSet, result);
        }
    }

    static Args ArgsOf(GraphQLField field)
    {
        var args = new Args();
        if (field.Arguments != null)
            foreach (var arg in field.Arguments.Items) args[arg.Name.StringValue] = Literal(arg.Value);
        return args;
    }

    static object Literal(GraphQLValue value) => value switch
    {
        GraphQLStringValue s => s.Value.ToString(),
        GraphQLIntValue i => long.Parse(i.Value.ToString(), CultureInfo.InvariantCulture),
        GraphQLFloatValue f => decimal.Parse(f.Value.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture),
        GraphQLBooleanValue b => b.BoolValue,
        GraphQLEnumValue e => e.Name.StringValue,
        GraphQLListValue l => l.Values?.Select(Literal).ToList() ?? new List<object>(),
        _ => null
    };
}
