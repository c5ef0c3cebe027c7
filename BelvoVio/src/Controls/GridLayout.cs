/*
 * Builds one child view per item of a bindable ItemsSource from ItemTemplate and keeps the
 * children in step with the source. Assigning ItemsSource runs ItemsChanged, which moves the
 * CollectionChanged subscription to the new collection, clears the children and passes the items
 * to DynamicallyLayoutGrid. After that, collection events add or remove single children in place.
 * DetermineElementsPerRowAndExpandGrid works out how many items go in each row and, when a shorter
 * row needs centering, doubles the column definitions once so that row can be shifted by half a
 * cell.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelvoVio.Controls
{
  public partial class GridLayout : Grid 
  {
    #region Initial Width and Height
    private int? _initialCount;

    /// <summary>
    /// A plain CLR property rather than a bindable one, so it cannot be a binding target; changes
    /// are announced only through OnPropertyChanged.
    /// </summary>
    public int? InitialCount
    {
        get { return _initialCount; }
        set
        {
            if (Equals(this.InitialCount, value)) return;
            _initialCount = value;
            OnPropertyChanged("InitialCount");
        }
    }

   
    private double _initialColumnSpacing;
    /// <summary>
    /// The != check means assigning the same double raises no change notification.
    /// </summary>
    public double InitialColumnSpacing
    {
       get { return this._initialColumnSpacing; }
        set
        {
            if (this._initialColumnSpacing != value)
            {
                this._initialColumnSpacing = value;
                OnPropertyChanged("InitialColumnSpacing");    
            }
            
        }
  }
    #endregion

    /// <summary>
    /// A two-way bindable command that defaults to null, declared with the generic expression-based
    /// Create overload.
    /// </summary>
    public static readonly BindableProperty ItemSelectedCommandProperty = BindableProperty.Create<GridLayout, ICommand>(p => p.ItemSelectedCommand, null, defaultBindingMode: BindingMode.TwoWay);

    public ICommand ItemSelectedCommand
    {
        get { return (ICommand)GetValue(ItemSelectedCommandProperty); }
        set
        {
            if (Equals(this.ItemSelectedCommand, value)) return;
            SetValue(ItemSelectedCommandProperty, value);
            OnPropertyChanged("ItemSelectedCommand");
        }
    }

    /// <summary>
    /// NumberOfCols, ColMaxSize and GridWidth are two-way bindable ints that all default to 0.
    /// </summary>
    public static readonly BindableProperty NumberOfColsProperty = BindableProperty.Create("NumberOfCols", typeof(int), typeof(GridLayout), 0, defaultBindingMode: BindingMode.TwoWay);
    public int NumberOfCols
    {
        get { return (int)GetValue(NumberOfColsProperty); }
        set
        {
            if (this.NumberOfCols == value) return;
            SetValue(NumberOfColsProperty, value);
            OnPropertyChanged("NumberOfCols");
        }
    }
    public static readonly BindableProperty ColMaxSizeProperty = BindableProperty.Create("ColMaxSize", typeof(int), typeof(GridLayout), 0, defaultBindingMode: BindingMode.TwoWay);
    public int ColMaxSize
    {
        get { return (int)GetValue(ColMaxSizeProperty); }
        set
        {
            if (this.ColMaxSize == value) return;
            SetValue(ColMaxSizeProperty, value);
            OnPropertyChanged("ColMaxSize");
        }
    }
    public static readonly BindableProperty GridWidthProperty = BindableProperty.Create("GridWidth", typeof(int), typeof(GridLayout), 0, defaultBindingMode: BindingMode.TwoWay);
    public int GridWidth
    {
        get { return (int)GetValue(GridWidthProperty); }
        set
        {
            if (this.GridWidth == value) return;
            SetValue(GridWidthProperty, value);
            OnPropertyChanged("GridWidth");
        }
    }
    /// <summary>
    /// The propertyChanged callback means every new assignment rebuilds all children through
    /// ItemsChanged.
    /// </summary>
    public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource", typeof(IEnumerable), typeof(GridLayout), null, propertyChanged: ItemsChanged,defaultBindingMode:BindingMode.TwoWay);
    public IEnumerable ItemsSource
    {
        get
        {
            return (IEnumerable)GetValue(ItemsSourceProperty);
        }
        set
        {
            if (Equals(this.ItemsSource, value)) return;
            SetValue(ItemsSourceProperty, value);
            OnPropertyChanged("ItemsSource");
        }
    }

    //used to hook into when an item has been added
    public event ItemsControlItemAddedEventHandler ItemCreated;

    public DataTemplate ItemTemplate
    {
        get
        {
            return (DataTemplate)GetValue(ItemTemplateProperty);
        }
        set
        {
            if (Equals(this.ItemTemplate, value)) return;
            SetValue(ItemTemplateProperty, value);
            OnPropertyChanged("ItemTemplate");
        }
    }
    public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create("ItemTemplate", typeof(DataTemplate), typeof(GridLayout), null,defaultBindingMode:BindingMode.TwoWay);
    
    /// <summary>
    /// The old and new values arrive from the bindable property system, so either may be null or a
    /// collection that is not observable.
    /// </summary>
    private static void ItemsChanged(BindableObject bindable, object oldValue, object newValue)
    {
        try
        {
            IEnumerable enumerable = newValue as IEnumerable; 
            var grid = (GridLayout)bindable;

            // The "as" cast gives null for a source that is not observable, so such a source is
            // laid out once and never tracked afterwards.
            var oldObsCollection = oldValue as INotifyCollectionChanged;
            var newObsCollection = newValue as INotifyCollectionChanged;

            if (oldObsCollection != null)
            {
                // Detaching first stops a replaced collection from still inserting or removing
                // children in this grid.
                oldObsCollection.CollectionChanged -= grid.OnItemsSourceCollectionChanged;
            }

            if (newObsCollection != null)
            {
                newObsCollection.CollectionChanged += grid.OnItemsSourceCollectionChanged;
            }

            // Clearing happens even when the new source is null, which leaves the grid empty.
            grid.Children.Clear();
            
            if (enumerable != null)
            {
                DynamicallyLayoutGrid(((GridLayout)bindable), enumerable);
            }
           
            // After children are rebuilt, layout and measure are invalidated so the new children
            // are sized.
            grid.UpdateChildrenLayout();
            grid.InvalidateLayout();
            grid.InvalidateMeasure();
        }
        catch (Exception e)
        {
            throw e;
        }
    }
    
    /// <summary>
    /// check for adjacent rows whose element counts differ by an odd number
    /// This is needed to do centering if the last row has lesser columns
    /// </summary>
    private static bool DoesRequireCentering(int[] gridLayout, int size)
    {
        // C# remainder keeps the sign of the dividend, so only a positive odd drop counts: [3,2]
        // gives 1 and is true, while [2,3] gives -1 and is false.
        for (int i = 0; i < size - 1; i++)
        {
            if ((gridLayout[i] - gridLayout[i + 1]) % 2 == 1)
                return true;
        }
        return false;

    }
    
    /// <summary>
    /// The grid should be balanced with a difference of at most one element between rows
    /// else balance the grid correctly 
    /// </summary>
    private static bool IsGridLayoutBalanced(int[] gridLayout)
    {
        // Only a later row that is shorter by more than one fails the check; a later row that is
        // longer never does.
        for (int i = 0; i < gridLayout.Length - 1; i++)
        {
            if ((gridLayout[i] - gridLayout[i + 1]) > 1)
                return false;
        }
        return true;
    }
   private static int[] DetermineElementsPerRowAndExpandGrid(int eleCount, int maxCol, Grid grid)
    {
        if (maxCol == 0)
            maxCol = 1;
        // Example with 7 elements and maxCol 3: ceil(7/3) = 3 rows, and the loop below fills
        // [3,3,1]. A maxCol of 0 is treated as 1 so the division cannot fail.
        var rowCount = Math.Ceiling((decimal)eleCount / (decimal)maxCol);
        var temp = eleCount;
        var size = (int)rowCount;
        int[] gridLayout = new int[size];
        //get the number of elements per row for a grid
        for (int i = 0; i < size; i++)
        {
            // Full rows take maxCol items each, and the remainder can only land in the final row
            // because rowCount is a ceiling.
            if (temp >= maxCol)
            {
                gridLayout[i] = maxCol;
                temp = temp - maxCol;
            }
            else gridLayout[i] = temp;
        }

        // With zero elements there are zero rows, so this returns {0}.
        if (size == 0)
            return new int[] { eleCount };

        // [3,3,1] fails the balance check and is rebalanced to [3,2,2].
        if (!IsGridLayoutBalanced(gridLayout))
        {
            //balance the grid

                gridLayout = BalanceGridLayout(gridLayout, size);
                
            // Expansion happens only while exactly maxCol columns exist, so a second call does not
            // double the columns again.
            if (grid.ColumnDefinitions.Count() == maxCol)
            {
                // Absolute widths: each original column is halved and a column of the same halved
                // width is appended, so 3×100 becomes 6×50 and the total width stays the same.
                // Star columns simply get maxCol more star columns.
                if (grid.ColumnDefinitions[0].Width.IsAbsolute)
                    for (int c = 0; c < maxCol; c++)
                    {
                        grid.ColumnDefinitions[c].Width = new GridLength(grid.ColumnDefinitions[c].Width.Value / 2);
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = grid.ColumnDefinitions[c].Width.Value  });
                    }
                else
                    for (int c = 0; c < maxCol; c++)
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }
        }
        else if(DoesRequireCentering(gridLayout, size) || (maxCol - gridLayout[0]) % 2 == 1 )
        {
            // This also triggers when the first row is short of maxCol by an odd count, for
            // example 3 items with maxCol 4 give [3], and 4 - 3 = 1.
            if (grid.ColumnDefinitions.Count() == maxCol)
            {
                if (grid.ColumnDefinitions[0].Width.IsAbsolute)
                    for (int c = 0; c < maxCol; c++)
                    {
                        grid.ColumnDefinitions[c].Width = new GridLength(grid.ColumnDefinitions[c].Width.Value / 2);
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = grid.ColumnDefinitions[c].Width.Value });
                    }
                else
                    for (int c = 0; c < maxCol; c++)
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }

            
        }

        
        return gridLayout;
    }
    /// <summary>
    /// balance the grid so that the difference between heights of rows is at most one element
    /// </summary>
    static int[] BalanceGridLayout(int[]gridLayout, int size)
    {
        // Passes repeat until one pass moves nothing; each move shifts one element from a row to
        // the row after it.
        var balanced = true;
        do
        {
            balanced = true;

            for (int i = 0; i < size - 1; i++)
            {
                // For [3,3,1]: the first pass moves one from index 1 to index 2, giving [3,2,2],
                // and the second pass finds no gap above 1.
                if ((gridLayout[i] - gridLayout[i + 1]) > 1)
                {
                    gridLayout[i] = gridLayout[i] - 1;
                    gridLayout[i + 1] = gridLayout[i + 1] + 1;
                    balanced = false;
                }
            }

        } while (!balanced);

        // The input array is changed in place and then returned.
        return gridLayout;
        
    }

    protected virtual void OnItemCreated(View view)
    {
        // Copying the handler to a local keeps it from becoming null between the check and the
        // call if a subscriber detaches.
        var temp = ItemCreated;
        if (temp != null)
            temp(this, new ItemsControlItemAddedEventArgs(view, view.BindingContext));
    }

    void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            bool isReset = false;

            // Reset carries no item lists, so all children are dropped.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                Children.Clear();
                isReset = true;
            }

            if (e.OldItems != null)
            {
                // Only the single child at OldStartingIndex is removed. Replace and Move reach
                // both this branch and the insert branch below.
                Children.RemoveAt(e.OldStartingIndex);
                isReset = true;
            }

            if (e.NewItems != null)
            {
                for (int i = 0; i < e.NewItems.Count; ++i)
                {
                    var item =e.NewItems[i];
                    var view = CreateChildViewFor(item);
                    // The i-th new item goes to NewStartingIndex + i, so a batch keeps its order.
                    Children.Insert(i + e.NewStartingIndex, view);
                    OnItemCreated(view);
                }
                isReset = true;
            }

            // Any handled change triggers a layout pass.
            if (isReset)
            {
                UpdateChildrenLayout();
                InvalidateLayout();
            }
        }

    private View CreateChildViewFor(object item)
    {
        // The item is set as the template's BindingContext before CreateContent, so the created
        // view carries it, and OnItemCreated reads it back from view.BindingContext. The content
        // must be a View for the cast to succeed.
        ItemTemplate.SetValue(BindingContextProperty, item);
        return (View)ItemTemplate.CreateContent();
    }
  }

    
}
