namespace BelvoVio.Controls
{
    /// <summary>
    /// A StackLayout that shows one ItemTemplate view for each item of ItemsSource: the name the
    /// matter and party pages give RvStackLayout.
    /// </summary>
    public class DynamicStackLayout : RvStackLayout
    {
    }
}
