/*
 * Shows one child view per item of a bound collection inside a Xamarin.Forms Grid, and holds the
 * arithmetic for splitting items into rows and sizing columns. Setting ItemsSource runs
 * ItemsChanged, which moves the CollectionChanged subscription from the old collection to the new
 * one, clears the children and hands the items to DynamicallyLayoutGrid. Later change
 * notifications go to OnItemsSourceCollectionChanged, which edits the children in place. Both
 * paths that create views go through CreateChildViewFor and the one shared ItemTemplate, so
 * ItemTemplate must be set before items arrive. SetupColumns, DetermineElementsPerRowAndExpandGrid
 * and the two balance checks turn an item count and the column settings into ColumnDefinitions and
 * a per-row count array.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using MelnoMex.Common.Client.Reactive;
using Xamarin.Forms;

namespace BelvoVio.Controls
{
    public partial class GridLayoutOld : Grid
    {
        public static readonly BindableProperty ItemSelectedCommandProperty = BindableProperty.Create<GridLayoutOld, ICommand>(p => p.ItemSelectedCommand, default(ICommand));

        /// <summary>
        /// A value of 0 makes SetupColumns return without adding any columns.
        /// </summary>
        public static readonly BindableProperty NumberOfColsProperty =
          BindableProperty.Create("NumberOfCols", typeof (int), typeof (GridLayoutOld), 0);

        /// <summary>
        /// Fixed column width used by SetupColumns; 0 means its columns are always star-sized.
        /// </summary>
        public static readonly BindableProperty ColMaxSizeProperty =
            BindableProperty.Create("ColMaxSize", typeof(int), typeof(GridLayoutOld), 0);

        /// <summary>
        /// SetupColumns uses the larger of GridWidth and the main page width, so a value below the
        /// page width has no effect there.
        /// </summary>
        public static readonly BindableProperty GridWidthProperty =
            BindableProperty.Create("GridWidth", typeof(int), typeof(GridLayoutOld), 0);

        /// <summary>
        /// Each change of value runs ItemsChanged, which rebuilds all children from the new source.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create("ItemsSource", typeof (IEnumerable), typeof (GridLayoutOld), null,
                propertyChanged: ItemsChanged);

        public static readonly BindableProperty ItemTemplateProperty = 
            BindableProperty.Create("ItemTemplate", typeof(DataTemplate), typeof(GridLayoutOld));

        private int? initialCount = null;

        /// <summary>
        /// Plain CLR property, not bindable, so it cannot be the target of a binding; it raises
        /// PropertyChanged only when the value actually changes.
        /// </summary>
        public int? InitialCount
        {
            get { return initialCount; }
            set
            {
                if (InitialCount == value)
                {
                    return;
                }
                initialCount = value;
                OnPropertyChanged(nameof(InitialCount));
            }
        }

        private double initialColumnSpacing = 0.0;
        /// <summary>
        /// Gap size used by SetupColumns, which counts NumberOfCols + 1 gaps: one at each outer
        /// edge and one between each pair of columns.
        /// </summary>
        public double InitialColumnSpacing
        {
            get { return initialColumnSpacing; }
            set
            {
                if (initialColumnSpacing == value)
                {
                    return;
                }
                initialColumnSpacing = value;
                OnPropertyChanged(nameof(InitialColumnSpacing));
            }
        }

        public ICommand ItemSelectedCommand
        {
            get { return (ICommand)GetValue(ItemSelectedCommandProperty); }
            set
            {
                if (Equals(ItemSelectedCommand, value))
                {
                    return;
                }
                SetValue(ItemSelectedCommandProperty, value);
                OnPropertyChanged(nameof(ItemSelectedCommand));
            }
        }

        public int NumberOfCols
        {
            get { return (int)GetValue(NumberOfColsProperty); }
            set
            {
                if (NumberOfCols == value)
                {
                    return;
                }
                SetValue(NumberOfColsProperty, value);
                OnPropertyChanged(nameof(NumberOfCols));
            }
        }

        public int ColMaxSize
        {
            get { return (int)GetValue(ColMaxSizeProperty); }
            set
            {
                if (ColMaxSize == value)
                {
                    return;
                }
                SetValue(ColMaxSizeProperty, value);
                OnPropertyChanged(nameof(ColMaxSize));
            }
        }

        public int GridWidth
        {
            get { return (int)GetValue(GridWidthProperty); }
            set
            {
                if (GridWidth == value)
                {
                    return;
                }
                SetValue(GridWidthProperty, value);
                OnPropertyChanged(nameof(GridWidth));
            }
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set
            {
                // Assigning the same collection instance again is skipped, so it does not rebuild
                // the children.
                if (Equals(ItemsSource, value))
                {
                    return;
                }
                SetValue(ItemsSourceProperty, value);
                OnPropertyChanged(nameof(ItemsSource));
            }
        }

        /// <summary>
        /// OnItemsSourceCollectionChanged raises this through OnItemCreated once for each view it
        /// inserts.
        /// </summary>
        public event ItemsControlItemAddedEventHandler ItemCreated;

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set
            {
                if (Equals(ItemTemplate, value))
                {
                    return;
                }
                SetValue(ItemTemplateProperty, value);
                OnPropertyChanged(nameof(ItemTemplate));
            }
        }

        private static void ItemsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            IEnumerable enumerable;
            try
            {
                // A value that is not an IEnumerable yields null here, which leaves the grid empty
                // after the clear below.
                enumerable = newValue as IEnumerable;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            var control = (GridLayoutOld) bindable;

            // Unhooking the old collection stops its later changes from editing children that now
            // belong to the new source.
            if (oldValue is INotifyCollectionChanged)
            {
                ((INotifyCollectionChanged)oldValue).CollectionChanged -= control.OnItemsSourceCollectionChanged;
            }

            if (newValue is INotifyCollectionChanged)
            {
                ((INotifyCollectionChanged)newValue).CollectionChanged += control.OnItemsSourceCollectionChanged;
            }

            // Old children are removed even when the new source is null, so a null source leaves
            // an empty grid.
            control.Children.Clear();

            if (enumerable != null)
            {
                DynamicallyLayoutGrid((GridLayoutOld)bindable, enumerable);
            }

            // Makes the Grid re-measure and re-arrange after its children were replaced.
            control.UpdateChildrenLayout();
            control.InvalidateLayout();
            control.InvalidateMeasure();
        }

        /// <summary>
        /// Adds NumberOfCols columns, all fixed at ColMaxSize when each column would still get at
        /// least that much width, otherwise all star-sized. For example, GridWidth 0, page width
        /// 360, 3 columns, spacing 10 and ColMaxSize 100 give (360 - 4 * 10) / 3 = 106.7, which is
        /// at least 100, so the result is three 100-unit columns. With a page width of 300 the
        /// result is 86.7, so the columns become stars.
        /// </summary>
        private static void SetupColumns(GridLayoutOld grid)
        {
            // Returns early when no column count is set or columns already exist, so a second call
            // does not add another set.
            if (grid.NumberOfCols == 0 || grid.ColumnDefinitions.Count != 0)
                return;

            var dontChange = 
                ((Math.Max(grid.GridWidth, Application.Current.MainPage.Width) - ((grid.NumberOfCols + 1) * grid.InitialColumnSpacing)) / grid.NumberOfCols) >= grid.ColMaxSize;
            for (int i = 0; i < grid.NumberOfCols; i++)
            {
                if (grid.ColMaxSize == 0 || !dontChange)
                {
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                }
                else
                {
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(grid.ColMaxSize, GridUnitType.Absolute)});
                }
            }
        }

        /// <summary>
        /// Returns true when some adjacent pair among the first size rows differs by a positive odd
        /// count. C# gives -1 for the remainder of a negative odd number, so a row shorter than the
        /// one after it does not count.
        /// </summary>
        private static bool DoesRequireCentering(int[] GridLayoutOld, int size)
        {
            for (int i = 0; i < size-1; i++)
            {
                if ((GridLayoutOld[i] - GridLayoutOld[i + 1])%2 == 1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Rows may differ by at most one item from the next row, and growing rows always pass. An
        /// array of one row passes because the loop never runs.
        /// </summary>
        private static bool IsGridLayoutOldBalanced(int[] GridLayoutOld)
        {
            for (int i = 0; i < GridLayoutOld.Length-1; i++)
            {
                if (GridLayoutOld[i] - GridLayoutOld[i + 1] > 1)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Splits itemCount items into rows of at most maxCol, or 1 when maxCol is 0. E.g. 7 items
        /// in 3 columns give [3, 3, 1], which is balanced to [3, 2, 2]. When rows need centring,
        /// the columns are doubled so items can be offset by half a cell.
        /// </summary>
        private static int[] DetermineElementsPerRowAndExpandGrid(int itemCount, int maxCol, Grid grid)
        {
            int colCountMax = 1;

            if (maxCol != 0)
            {
                colCountMax = maxCol;
            }

            // Decimal division keeps the fraction so that Ceiling can round up: 7 items in 3
            // columns give 3 rows, not 2.
            var rowCount = (int)Decimal.Ceiling(itemCount/(Decimal)colCountMax);
            int totalCount = itemCount;
            var elements = new int[rowCount];

            for (int i = 0; i < rowCount; i++)
            {
                // Full rows take colCountMax items and the last row keeps the remainder, so before
                // balancing only the last row can be short.
                if (totalCount >= colCountMax)
                {
                    elements[i] = colCountMax;
                    totalCount -= colCountMax;
                }
                else
                {
                    elements[i] = totalCount;
                }
            }

            // Zero items give zero rows. Returning {0} here also keeps elements[0] below from
            // reading an empty array.
            if (rowCount == 0)
                return new[] {itemCount};

            if (!IsGridLayoutOldBalanced(elements))
            {
                elements = BalanceGridLayoutOld(elements, rowCount);
                // Columns are doubled only while the grid still has exactly colCountMax of them,
                // so a grid that was already doubled is not doubled again.
                if (grid.ColumnDefinitions.Count() == colCountMax)
                {
                    // Absolute columns are halved and each gets an equal copy appended, keeping
                    // the total width: three 100-unit columns become six 50-unit ones. Star
                    // columns only get colCountMax more star columns, which halves each column's
                    // share.
                    if (grid.ColumnDefinitions[0].Width.IsAbsolute)  
                    {
                        for (int j = 0; j < colCountMax; j++)
                        {
                            grid.ColumnDefinitions[j].Width = new GridLength(grid.ColumnDefinitions[j].Width.Value / 2);
                            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = grid.ColumnDefinitions[j].Width.Value});
                        }
                    }
                    else
                    {
                        for (int j = 0; j < colCountMax; j++)
                        {
                            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        }
                    }
                }
            }

            else if (DoesRequireCentering(elements, rowCount) || (colCountMax - elements[0])%2 == 1)
            {
                // Same doubling for rows that are already balanced but differ from each other, or
                // from colCountMax, by an odd count. For example, 2 items in 3 columns give [2],
                // and 3 - 2 = 1 is odd, so six half-cells let that row be offset by one half-cell.
                if (grid.ColumnDefinitions.Count() == colCountMax)
                {
                    if (grid.ColumnDefinitions[0].Width.IsAbsolute)
                    {
                        for (int i = 0; i < colCountMax; i++)
                        {
                            grid.ColumnDefinitions[i].Width = new GridLength(grid.ColumnDefinitions[i].Width.Value / 2);
                            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = grid.ColumnDefinitions[i].Width.Value });
                        }
                    }
                    else
                    {
                        for (int i = 0; i < colCountMax; i++)
                        {
                            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        }
                    }
                }
            }
            return elements;
        }

        /// <summary>
        /// Moves one item from a row to the next whenever that row is more than one item longer,
        /// and repeats full passes until a pass changes nothing. For example, 6 items in 4 columns
        /// give [4, 2], which becomes [3, 3]. The passed array is edited in place and returned, and
        /// the total item count stays the same.
        /// </summary>
        private static int[] BalanceGridLayoutOld(int[] GridLayoutOld, int size)
        {
            bool isBalanced;
            do
            {
                isBalanced = true;
                for (int i = 0; i < size - 1; i++)
                {
                    if (GridLayoutOld[i] - GridLayoutOld[i+1] > 1)
                    {
                        --GridLayoutOld[i];
                        ++GridLayoutOld[i+1];
                        isBalanced = false;
                    }
                }
            } while (!isBalanced);
            return GridLayoutOld;
        }

        protected virtual void OnItemCreated(View view)
        {
            var handler = ItemCreated;
            // Model is the view's BindingContext at the moment the event is raised.
            if (handler != null) handler.Invoke(this, new ItemsControlItemAddedEventArgs(view, view.BindingContext));
        }

        /// <summary>
        /// Applies an incremental change from the bound collection to the children, whose order
        /// matches the source's order.
        /// </summary>
        private void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var addedOrRemoved = false;
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // A reset carries no items, so the children are rebuilt from the current source.
                Children.Clear();
                if (ItemsSource != null)
                {
                    DynamicallyLayoutGrid(this, ItemsSource);
                }
                addedOrRemoved = true;
            }
            // A removal or replacement takes out the child at OldStartingIndex.
            if (e.OldItems != null)
            {
                Children.RemoveAt(e.OldStartingIndex);
                addedOrRemoved = true;
            }
            // Each new item becomes a view inserted at NewStartingIndex + i. A replace event
            // passes through both branches, so the old child is removed before its successor is
            // inserted.
            if (e.NewItems != null)
            {
                for (int i = 0; i < e.NewItems.Count; i++)
                {
                    var item = e.NewItems[i];
                    var view = CreateChildViewFor(item);
                    Children.Insert(i + e.NewStartingIndex, view);
                    OnItemCreated(view);
                }
                addedOrRemoved = true;
            }

            // Layout is refreshed only when one of the branches above changed the children.
            if (addedOrRemoved)
            {
                UpdateChildrenLayout();
                InvalidateLayout();
            }
        }

        private View CreateChildViewFor(object item)
        {
            // The item is set on the shared template immediately before CreateContent, so these
            // two calls must stay in this order. The cast means a template whose content is not a
            // View throws InvalidCastException.
            ItemTemplate.SetValue(BindingContextProperty, item);
            return (View)ItemTemplate.CreateContent();
        }
    }
}
