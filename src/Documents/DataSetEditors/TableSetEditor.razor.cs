/*
 * Shows the rows of a TableSetDto in a Syncfusion grid of ExpandoObjects and lets the user add,
 * edit and delete them. The nested CustomAdaptor turns each row into one record and applies
 * search, filter, sort and paging. OnParametersSet passes the current Table and DataModel
 * parameters into the adaptor instance the grid holds. The toolbar and command handlers change
 * Table.Rows directly and then refresh the grid. OnSaveEdit returns the table to the parent
 * through TableChanged.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using Landarel.Dto;
using Landarel.Dto.Documents.Data;
using Landarel.Dto.Documents.Model;
using Landarel.Dto.Documents.Model.Types;
using Landarel.Framework.Extensions;
using Landarel.ServiceProxy;
using Landarel.ServiceProxy.Documents;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Grids;
using System.Dynamic;

namespace Landarel.UI.Documents.DataSetEditors
{
    public partial class TableSetEditor : ComponentBase
    {
        #region Properties

        [Inject] private OrganisatieService _organisatieService { get; set; }
        [Inject] private DataModelService _dataModelService { get; set; }
        [Inject] private TemplateService _templateService { get; set; }
        [Inject] private ILogger<TableSetEditor> _logger { get; set; }

        [Parameter] public int BedrijfId { get; set; }
        [Parameter] public TableSetDto Table { get; set; }
        [Parameter] public TableModelDto? DataModel { get; set; }
        [Parameter] public EventCallback<TableSetDto> TableChanged { get; set; }

        #endregion

        #region Variables

        private DialogSettings _dialogSettings = new DialogSettings() { Width = "80%" };
        /// <summary>
        /// Starts as an empty list, so the markup has a collection to use before the load in
        /// OnInitializedAsync finishes or if that load fails.
        /// </summary>
        private ICollection<MedewerkerDto> _medewerkers = new List<MedewerkerDto>();

        /// <summary>
        /// Not created here: it is taken from the grid's DataManager in OnParametersSet and stays
        /// null until a grid with a CustomAdaptor exists.
        /// </summary>
        private CustomAdaptor _adaptor;

        #endregion

        #region Lifecycle methods

        protected override async Task OnInitializedAsync()
        {
            // GetMedewerkers is a synchronous call, so it runs on a worker thread. Any exception
            // is logged and _medewerkers keeps its empty list.
            await Task.Run(() =>
            {
                try
                {
                    _medewerkers = _organisatieService.GetMedewerkers(0);
                }
                catch (Exception ex)
                {
                    ex.Log(_logger);
                }
            });
        }

        protected override void OnParametersSet()
        {
            try
            {
                // Component references are only set after a render, so on the first parameter set
                // _grid is null and nothing reaches the adaptor yet.
                base.OnParametersSet();

                // Controleer of er wel een grid in beeld is
                if (_grid == null)
                {
                    return;
                }

                // Haal data adaptor op
                _adaptor = _grid.DataManager.BaseAdaptor?.Instance as CustomAdaptor;
                if (_adaptor == null)
                {
                    return;
                }

                // Stel datamodel in
                if (_adaptor.DataModel != DataModel)
                {
                    // This is a reference comparison: the adaptor is reassigned only when the
                    // parent passes a different instance.
                    _adaptor.DataModel = DataModel;
                }

                // Stel tabel in
                if (_adaptor.Table != Table)
                {
                    _adaptor.Table = Table;
                }
            }
            catch (Exception ex)
            {
                ex.Log(_logger);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The edit is committed before the parent is notified, so TableChanged receives the edited
        /// rows. The closing Refresh makes the adaptor read Table again.
        /// </summary>
        private async Task OnSaveEdit()
        {
            await _grid.EndEditAsync();
            await TableChanged.InvokeAsync(Table);
            await _grid.CloseEditAsync();
            await _grid.Refresh();
        }

        #endregion

        #region UI

        private const string CommandAdd = "add";
        private const string CommandEdit = "edit";
        private const string CommandDelete = "delete";

        /// <summary>
        /// Only the add command is handled. Any other toolbar id is logged as a warning and
        /// ignored.
        /// </summary>
        public async Task OnGridToolbarClicked(Syncfusion.Blazor.Navigations.ClickEventArgs args)
        {
            if (Table == null)
            {
                return;
            }

            // Rij toevoegen
            if (args.Item.Id == CommandAdd)
            {
                // A new row has no columns, so its record holds only the "__row" entry until it is
                // edited.
                var addRow = new TableRowDto();
                Table.Rows.Add(addRow);
                await _grid.Refresh();
            }
            else
            {
                _logger.LogWarning("Niet afgehandelde toolbar command ID: " + args.Item.Id);
            }
        }

        private async Task OnGridCommandClicked(Syncfusion.Blazor.Grids.CommandClickEventArgs<ExpandoObject> args)
        {
            // Haal formulier op
            var row = ((IDictionary<string, object?>)args.RowData)["__row"] as TableRowDto;
            if (Table == null || row == null)
            {
                return;
            }

            if (args.CommandColumn.ID == CommandEdit)
            {
                await _grid.StartEditAsync();
            }
            else if (args.CommandColumn.ID == CommandDelete)
            {
                Table.Rows.Remove(row);
                await _grid.Refresh();
            }
            else
            {
                _logger.LogWarning("Niet afgehandelde command ID: " + args.CommandColumn.ID);
            }
        }

        #endregion

        #region Grid

        private SfGrid<ExpandoObject> _grid;

        public class CustomAdaptor : DataAdaptor
        {
            public TableSetDto? Table { get; set; }
            public TableModelDto? DataModel { get; set; }

            /// <summary>
            /// Count is taken after search, filter and sort but before paging, so the grid gets the
            /// number of all matching records. A Skip or Take of 0 means that paging step is not
            /// applied.
            /// </summary>
            public override object Read(DataManagerRequest dm, string? additionalParam = null)
            {
                var etl = PerformDataOperation(dm);
                var count = etl.Cast<ExpandoObject>().Count();

                //Handling paging 
                if (dm.Skip != 0)
                {
                    etl = QueryableOperation.PerformSkip((IQueryable<object>)etl, dm.Skip);    //Paging
                }

                if (dm.Take != 0)
                {
                    etl = QueryableOperation.PerformTake((IQueryable<object>)etl, dm.Take);
                }

                if (dm.RequiresCounts)
                {
                    return new DataResult() { Result = etl, Count = count };
                }

                return etl;
            }

            public IQueryable PerformDataOperation(DataManagerRequest dm)
            {
                var query = ToQueryableCollection();
                if (dm.Search != null && dm.Search.Count > 0)
                {
                    query = DynamicObjectOperation.PerformSearching(query, dm.Search);  //Search
                }
                if (dm.Where != null && dm.Where.Count > 0)
                {
                    // All Where predicates are combined using the operator of the first one.
                    query = DynamicObjectOperation.PerformFiltering(query, dm.Where, dm.Where[0].Operator);
                }
                if (dm.Sorted != null && dm.Sorted.Count > 0) //Sorting
                {
                    query = DynamicObjectOperation.PerformSorting(query, dm.Sorted);
                }
                return query;
            }

            /// <summary>
            /// Returns an empty queryable when Table or DataModel is null. Each row becomes one
            /// ExpandoObject holding "__row" plus one entry per column whose ModelId matches a
            /// model column, keyed by that column's Name. For example, a row with columns of
            /// ModelId 1 and 2, where the model has only column 1 named "Naam", gives {__row,
            /// Naam}, and column 2 is left out.
            /// </summary>
            public IQueryable ToQueryableCollection()
            {
                var collection = new List<ExpandoObject>();

                if (Table != null && DataModel != null)
                {
                    foreach (var row in Table.Rows)
                    {
                        var exobj = new ExpandoObject();
                        var dic = (IDictionary<string, object?>)exobj;

                        // Rij toevoegen
                        dic.Add("__row", row);

                        // Kolommen toevoegen
                        foreach (var col in row.Columns)
                        {
                            var modelCol = DataModel.Columns.FirstOrDefault(f => f.Id == col.ModelId);
                            if (modelCol != null)
                            {
                                // Two columns of one row that map to the same model column name
                                // would make Add throw an ArgumentException.
                                dic.Add(modelCol.Name, col);
                            }
                        }

                        // Regel toevoegen aan collectie
                        collection.Add(exobj);
                    }
                }

                return collection.AsQueryable();
            }
        }

        #endregion
    }
}
