namespace System
{
    public static class ObjectApplyExtensions
    {
        /// <summary>
        /// Runs the action on the target and returns the same target, so an object can be set up
        /// inside an initialiser, e.g. Content = new Label().Apply(l => l.SetBinding(...)).
        /// </summary>
        public static T Apply<T>(this T target, Action<T> action)
        {
            action(target);
            return target;
        }
    }
}
