/*
 * Renders a Blazor recurrence editor that reads one recurrence DTO from either a task or a task
 * planning and writes a replacement back through the matching Changed callback. OnInitializedAsync
 * checks that exactly one of the two parameters is set. It then picks the visible recurrence type
 * and fills six cached DTOs, one per variant, reusing the incoming object for its own variant and
 * building defaults from today for the rest. BuildRenderTree draws the type radios and the inputs
 * for the chosen type through small Render helpers, whose binders edit the cached DTOs in place.
 * The handlers swap the object on the parameter through SetHerhaling only when the type or the
 * day/relative variant changes.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Landarel.Dto;
using Landarel.Framework.Extensions;
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace Landarel.UI.Planning
{
    /// <summary>
    /// Exactly one of the Taak or Taakplanning parameters must be bound; every write-back goes to
    /// whichever one is set.
    /// </summary>
    public class HerhalingComponent : ComponentBase
    {
        #region Private

        /// <summary>
        /// The 32-hex-digit suffix goes into every element id and radio group name, so several
        /// instances on one page get separate radio groups and label targets.
        /// </summary>
        private string _componentId = Guid.NewGuid().ToString("N");

        /// <summary>
        /// Enum.GetValues returns these in declaration order, which sets the order of the type
        /// radios. The names also serve as the radio values that OnChangeTypeHerhaling parses back.
        /// </summary>
        private enum TypeHerhaling { Dagelijks, Wekelijks, Maandelijks, Jaarlijks };

        /// <summary>
        /// Stays at this value when the incoming recurrence is null or matches none of the known
        /// DTO types.
        /// </summary>
        private TypeHerhaling _typeHerhaling = TypeHerhaling.Wekelijks;

        /// <summary>
        /// OnInitializedAsync moves this forward to a Monday, and the weekday checkboxes and
        /// selects count from it. Only its DayOfWeek and day name are used.
        /// </summary>
        DateTime _dowStart = DateTime.Now;

        DagelijkseHerhalingDto _dagelijkseHerhaling = new DagelijkseHerhalingDto();

        WekelijkseHerhalingDto _wekelijkseHerhaling = new WekelijkseHerhalingDto();

        /// <summary>
        /// True shows the fixed day-of-month variant as active, and false shows the relative
        /// week/weekday variant. The inactive variant's inputs are disabled.
        /// </summary>
        bool _maandelijksOpDag = true;
        /// <summary>
        /// Both monthly DTOs are kept so that switching between the two radios keeps what was
        /// entered in each.
        /// </summary>
        MaandelijkseHerhalingDto _maandelijkseHerhaling = new MaandelijkseHerhalingDto();
        RelatiefMaandelijkseHerhalingDto _relatiefMaandelijkseHerhaling = new RelatiefMaandelijkseHerhalingDto();

        /// <summary>
        /// Same role as _maandelijksOpDag, but for the yearly variants.
        /// </summary>
        bool _jaarlijksOpDag = true;
        JaarlijkseHerhalingDto _jaarlijkseHerhaling = new JaarlijkseHerhalingDto();
        RelatiefJaarlijkseHerhalingDto _relatiefJaarlijkseHerhaling = new RelatiefJaarlijkseHerhalingDto();

        /// <summary>
        /// Labels for the week select; index i is offered as option value i + 1, so values run from
        /// 1 to 5.
        /// </summary>
        private static readonly string[] _weekNamen = { "eerste", "tweede", "derde", "vierde", "laatste" };

        #endregion

        /// <summary>
        /// Mutually exclusive with Taak; OnInitializedAsync throws if both or neither are set.
        /// </summary>
        [Parameter]
        public TaakplanningDto Taakplanning { get; set; }

        [Parameter]
        public EventCallback<TaakplanningDto> TaakplanningChanged { get; set; }

        [Parameter]
        public TaakDto Taak { get; set; }

        [Parameter]
        public EventCallback<TaakDto> TaakChanged { get; set; }

        /// <summary>
        /// Lays out a row with the type radios in a col-3 and the chosen type's inputs in a col-9.
        /// Each switch branch uses its own range of sequence numbers (20s, 40s, 60s to 80s, 90s to
        /// 110s), so the diff can tell the branches apart when the type changes.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row mb-3");

            // Keuze van het type herhaling
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-3");
            // Each loop pass reuses sequence numbers 4 to 9, giving one radio-plus-label block per
            // enum value.
            foreach (TypeHerhaling typeHerhaling in Enum.GetValues<TypeHerhaling>())
            {
                string id = $"herhaling_{typeHerhaling}_{_componentId}";
                builder.OpenElement(4, "div");
                builder.AddAttribute(5, "class", "form-check");
                // All type radios share one group name, so the browser keeps only one checked. The
                // checked state comes from _typeHerhaling on every render.
                RenderRadio(builder, "typeHerhaling_" + _componentId, id, typeHerhaling.ToString(), _typeHerhaling == typeHerhaling, OnChangeTypeHerhaling);
                builder.OpenElement(6, "label");
                builder.AddAttribute(7, "class", "form-check-label");
                builder.AddAttribute(8, "for", id);
                // The label text comes from EnumExtensions.GetDescription, not from the enum name.
                builder.AddContent(9, EnumExtensions.GetDescription(typeHerhaling));
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "col-9");
            switch (_typeHerhaling)
            {
                case TypeHerhaling.Dagelijks:
                    builder.OpenElement(20, "div");
                    builder.AddAttribute(21, "class", "row mb-3");
                    builder.OpenElement(22, "div");
                    builder.AddAttribute(23, "class", "form-check");
                    // Radio values "0" and "1" are parsed as integers by
                    // OnChangeDagelijksInterval; "1" means every workday.
                    RenderRadio(builder, "dagelijksInterval_" + _componentId, "dagelijksIntervalXdagen_" + _componentId, "0", !_dagelijkseHerhaling.IedereWerkdag, OnChangeDagelijksInterval);
                    builder.OpenElement(24, "label");
                    builder.AddAttribute(25, "class", "form-check-label");
                    builder.AddAttribute(26, "for", "dagelijksIntervalXdagen_" + _componentId);
                    builder.AddMarkupContent(27, "Elke ");
                    // The interval box is disabled while the every-workday option is selected.
                    RenderGetal(builder, _dagelijkseHerhaling.Interval, value => _dagelijkseHerhaling.Interval = value, _dagelijkseHerhaling.IedereWerkdag);
                    builder.AddMarkupContent(28, " dag(en)");
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.OpenElement(29, "div");
                    builder.AddAttribute(30, "class", "row mb-3");
                    builder.OpenElement(31, "div");
                    builder.AddAttribute(32, "class", "form-check");
                    RenderRadio(builder, "dagelijksInterval_" + _componentId, "dagelijksIntervalWerkdagen_" + _componentId, "1", _dagelijkseHerhaling.IedereWerkdag, OnChangeDagelijksInterval);
                    builder.OpenElement(33, "label");
                    builder.AddAttribute(34, "class", "form-check-label");
                    builder.AddAttribute(35, "for", "dagelijksIntervalWerkdagen_" + _componentId);
                    builder.AddMarkupContent(36, "Elke werkdag");
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                    break;

                case TypeHerhaling.Wekelijks:
                    builder.OpenElement(40, "div");
                    builder.AddAttribute(41, "class", "row mb-3");
                    builder.AddMarkupContent(42, "Keert elke ");
                    // The weekly interval has no disabled flag because the weekly type has only
                    // one variant.
                    RenderGetal(builder, _wekelijkseHerhaling.Interval, value => _wekelijkseHerhaling.Interval = value);
                    builder.AddMarkupContent(43, " week/weken terug op:");
                    builder.CloseElement();

                    builder.OpenElement(44, "div");
                    builder.AddAttribute(45, "class", "row mb-3");
                    // Offsets 0 to 3 from the Monday in _dowStart give Monday to Thursday in the
                    // first row.
                    for (int dag = 0; dag < 4; dag++)
                    {
                        RenderWeekdag(builder, dag);
                    }
                    builder.CloseElement();

                    builder.OpenElement(46, "div");
                    builder.AddAttribute(47, "class", "row mb-3");
                    // Offsets 4 to 6 give Friday to Sunday. An empty col-3 then pads this row to
                    // four columns like the first.
                    for (int dag = 4; dag < 7; dag++)
                    {
                        RenderWeekdag(builder, dag);
                    }
                    builder.AddMarkupContent(48, "<div class=\"col-3\"></div>");
                    builder.CloseElement();
                    break;

                case TypeHerhaling.Maandelijks:
                    builder.OpenElement(60, "div");
                    builder.AddAttribute(61, "class", "row mb-3");
                    builder.OpenElement(62, "div");
                    builder.AddAttribute(63, "class", "form-check");
                    // Both monthly radios share one group and send "dag" or "relatief", which
                    // OnChangeMaandelijksType matches case-insensitively.
                    RenderRadio(builder, "maandelijksType_" + _componentId, "maandelijksOpDag_" + _componentId, "dag", _maandelijksOpDag, OnChangeMaandelijksType);
                    builder.OpenElement(64, "label");
                    builder.AddAttribute(65, "class", "form-check-label");
                    builder.AddAttribute(66, "for", "maandelijksOpDag_" + _componentId);
                    builder.AddMarkupContent(67, "Dag ");
                    // The day-of-month input gets a max of 31 on top of the helper's min of 1, and
                    // is disabled while the relative variant is active.
                    RenderGetal(builder, _maandelijkseHerhaling.DagVanDeMaand, value => _maandelijkseHerhaling.DagVanDeMaand = value, !_maandelijksOpDag, "31");
                    builder.AddContent(68, " van elke ");
                    RenderGetal(builder, _maandelijkseHerhaling.Interval, value => _maandelijkseHerhaling.Interval = value, !_maandelijksOpDag);
                    builder.AddMarkupContent(69, " maand(en)");
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.OpenElement(70, "div");
                    builder.AddAttribute(71, "class", "row mb-3");
                    builder.OpenElement(72, "div");
                    builder.AddAttribute(73, "class", "form-check");
                    // The relative radio is checked exactly when the day variant is not, so the
                    // flag alone decides both radios.
                    RenderRadio(builder, "maandelijksType_" + _componentId, "maandelijksRelatief_" + _componentId, "relatief", !_maandelijksOpDag, OnChangeMaandelijksType);
                    builder.OpenElement(74, "label");
                    builder.AddAttribute(75, "class", "form-check-label");
                    builder.AddAttribute(76, "for", "maandelijksRelatief_" + _componentId);
                    builder.AddMarkupContent(77, "De ");
                    // The week, weekday and interval inputs below are disabled when
                    // _maandelijksOpDag is true, the opposite of the day variant's inputs.
                    RenderWeekKeuze(builder, _relatiefMaandelijkseHerhaling.Week, value => _relatiefMaandelijkseHerhaling.Week = value, _maandelijksOpDag);
                    builder.AddMarkupContent(78, " ");
                    RenderDagKeuze(builder, _relatiefMaandelijkseHerhaling.DagVanDeWeek, value => _relatiefMaandelijkseHerhaling.DagVanDeWeek = value, _maandelijksOpDag);
                    builder.AddContent(79, " van elke ");
                    RenderGetal(builder, _relatiefMaandelijkseHerhaling.Interval, value => _relatiefMaandelijkseHerhaling.Interval = value, _maandelijksOpDag);
                    builder.AddMarkupContent(80, " maand(en)");
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                    break;

                case TypeHerhaling.Jaarlijks:
                    builder.OpenElement(90, "div");
                    builder.AddAttribute(91, "class", "row mb-3");
                    builder.AddMarkupContent(92, "Keert elke ");
                    // The yearly interval is built by hand rather than with RenderGetal, so its
                    // change handler can write one value into both yearly DTOs.
                    builder.OpenElement(93, "input");
                    builder.AddAttribute(94, "type", "number");
                    builder.AddAttribute(95, "class", "form-control rb-inline");
                    builder.AddAttribute(96, "min", "1");
                    // The shown value always comes from the day-of-month yearly DTO;
                    // OnChangeJaarInterval keeps the relative one equal to it.
                    builder.AddAttribute(97, "value", _jaarlijkseHerhaling.Interval);
                    builder.AddAttribute(98, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnChangeJaarInterval));
                    builder.CloseElement();
                    builder.AddMarkupContent(99, " jaar terug");
                    builder.CloseElement();

                    builder.OpenElement(100, "div");
                    builder.AddAttribute(101, "class", "row mb-3");
                    builder.OpenElement(102, "div");
                    builder.AddAttribute(103, "class", "form-check");
                    // Group values "dag" and "relatief" are handled by OnChangeJaarlijksType.
                    RenderRadio(builder, "jaarlijksType_" + _componentId, "jaarlijksOpDag_" + _componentId, "dag", _jaarlijksOpDag, OnChangeJaarlijksType);
                    builder.OpenElement(104, "label");
                    builder.AddAttribute(105, "class", "form-check-label");
                    builder.AddAttribute(106, "for", "jaarlijksOpDag_" + _componentId);
                    builder.AddMarkupContent(107, "Op ");
                    // The day and month inputs of the fixed yearly variant are disabled while the
                    // relative variant is selected.
                    RenderGetal(builder, _jaarlijkseHerhaling.DagVanDeMaand, value => _jaarlijkseHerhaling.DagVanDeMaand = value, !_jaarlijksOpDag);
                    builder.AddMarkupContent(108, " ");
                    RenderMaandKeuze(builder, _jaarlijkseHerhaling.Maand, value => _jaarlijkseHerhaling.Maand = value, !_jaarlijksOpDag);
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.OpenElement(110, "div");
                    builder.AddAttribute(111, "class", "row mb-3");
                    builder.OpenElement(112, "div");
                    builder.AddAttribute(113, "class", "form-check");
                    RenderRadio(builder, "jaarlijksType_" + _componentId, "jaarlijksRelatief_" + _componentId, "relatief", !_jaarlijksOpDag, OnChangeJaarlijksType);
                    builder.OpenElement(114, "label");
                    builder.AddAttribute(115, "class", "form-check-label");
                    builder.AddAttribute(116, "for", "jaarlijksRelatief_" + _componentId);
                    builder.AddMarkupContent(117, "Op de ");
                    // Week, weekday and month for the relative yearly variant are enabled only
                    // when _jaarlijksOpDag is false.
                    RenderWeekKeuze(builder, _relatiefJaarlijkseHerhaling.Week, value => _relatiefJaarlijkseHerhaling.Week = value, _jaarlijksOpDag);
                    builder.AddMarkupContent(118, " ");
                    RenderDagKeuze(builder, _relatiefJaarlijkseHerhaling.DagVanDeWeek, value => _relatiefJaarlijkseHerhaling.DagVanDeWeek = value, _jaarlijksOpDag);
                    builder.AddMarkupContent(119, " van ");
                    RenderMaandKeuze(builder, _relatiefJaarlijkseHerhaling.Maand, value => _relatiefJaarlijkseHerhaling.Maand = value, _jaarlijksOpDag);
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                    break;
            }
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Draws one radio input followed by a space. The caller adds the label. Because the
        /// callback's receiver is this component, ComponentBase re-renders after onChange runs.
        /// </summary>
        private void RenderRadio(RenderTreeBuilder builder, string name, string id, string value, bool isChecked, Action<ChangeEventArgs> onChange)
        {
            builder.OpenElement(0, "input");
            builder.AddAttribute(1, "class", "form-check-input");
            builder.AddAttribute(2, "type", "radio");
            builder.AddAttribute(3, "name", name);
            builder.AddAttribute(4, "id", id);
            builder.AddAttribute(5, "value", value);
            // A false bool value makes Blazor leave the checked attribute out, which unchecks the
            // radio.
            builder.AddAttribute(6, "checked", isChecked);
            builder.AddAttribute(7, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, onChange));
            builder.CloseElement();
            builder.AddMarkupContent(8, " ");
        }

        /// <summary>
        /// Draws a number input bound to an int through the given setter. Disabled and max are
        /// optional, and the minimum is always 1.
        /// </summary>
        private void RenderGetal(RenderTreeBuilder builder, int value, Action<int> setter, bool disabled = false, string max = null)
        {
            builder.OpenElement(0, "input");
            builder.AddAttribute(1, "type", "number");
            builder.AddAttribute(2, "class", "form-control rb-inline");
            builder.AddAttribute(3, "min", "1");
            if (max != null)
            {
                builder.AddAttribute(4, "max", max);
            }
            builder.AddAttribute(5, "disabled", disabled);
            // Formatting with the invariant culture keeps the value in the digit form the number
            // input expects, whatever the user's culture.
            builder.AddAttribute(6, "value", BindConverter.FormatValue(value, CultureInfo.InvariantCulture));
            // The binder converts the posted string back to int with the invariant culture, then
            // calls setter. Most setters write straight into a cached DTO, which can be the
            // parameter's own object.
            builder.AddAttribute(7, "onchange", EventCallback.Factory.CreateBinder(this, setter, value, CultureInfo.InvariantCulture));
            // Marks value as the attribute this onchange updates, so the renderer keeps the DOM
            // value in step for two-way binding.
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
        }

        /// <summary>
        /// offset counts days from the Monday in _dowStart. Example: offset 2 gives Wednesday,
        /// DayOfWeek 3, which is bit value 8 in DagenVanDeWeek.
        /// </summary>
        private void RenderWeekdag(RenderTreeBuilder builder, int offset)
        {
            string id = $"wekelijks_{offset}_{_componentId}";
            // dow is a new local on each call, so the lambda below captures the right day for each
            // checkbox.
            DateTime dow = _dowStart.AddDays(offset);

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col-3");
            builder.OpenElement(2, "input");
            builder.AddAttribute(3, "class", "form-check-input");
            builder.AddAttribute(4, "type", "checkbox");
            builder.AddAttribute(5, "id", id);
            builder.AddAttribute(6, "value", ((int)dow.DayOfWeek).ToString());
            // Bit n of DagenVanDeWeek stands for DayOfWeek n, with Sunday as 0. Example: Monday
            // and Wednesday give 2 | 8 = 10.
            builder.AddAttribute(7, "checked", (_wekelijkseHerhaling.DagenVanDeWeek & (1 << (int)dow.DayOfWeek)) != 0);
            // For a checkbox the ChangeEventArgs value is the new checked state, which
            // OnChangeWekelijksDag reads as a bool.
            builder.AddAttribute(8, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, args => OnChangeWekelijksDag(dow.DayOfWeek, args)));
            builder.CloseElement();
            builder.AddMarkupContent(9, " ");
            builder.OpenElement(10, "label");
            builder.AddAttribute(11, "class", "form-check-label");
            builder.AddAttribute(12, "for", id);
            // "dddd" gives the full day name in the current culture.
            builder.AddContent(13, dow.ToString("dddd"));
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Draws a select of week positions. The options' values 1 to 5 follow _weekNamen, and the
        /// binder converts the chosen value back to int.
        /// </summary>
        private void RenderWeekKeuze(RenderTreeBuilder builder, int week, Action<int> setter, bool disabled)
        {
            builder.OpenElement(0, "select");
            builder.AddAttribute(1, "class", "form-select rb-inline");
            builder.AddAttribute(2, "size", "1");
            builder.AddAttribute(3, "disabled", disabled);
            builder.AddAttribute(4, "value", BindConverter.FormatValue(week));
            builder.AddAttribute(5, "onchange", EventCallback.Factory.CreateBinder(this, setter, week));
            builder.SetUpdatesAttributeName("value");
            for (int i = 0; i < _weekNamen.Length; i++)
            {
                builder.OpenElement(6, "option");
                // Option values start at 1, so Week = 1 selects the first label and 5 the last.
                builder.AddAttribute(7, "value", (i + 1).ToString());
                builder.AddContent(8, _weekNamen[i]);
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        /// <summary>
        /// Draws a weekday select starting on Monday. Option values are DayOfWeek names, which the
        /// enum binder parses back into a DayOfWeek.
        /// </summary>
        private void RenderDagKeuze(RenderTreeBuilder builder, DayOfWeek dagVanDeWeek, Action<DayOfWeek> setter, bool disabled)
        {
            builder.OpenElement(0, "select");
            builder.AddAttribute(1, "class", "form-select rb-inline");
            builder.AddAttribute(2, "size", "1");
            builder.AddAttribute(3, "disabled", disabled);
            // The formatted current value must match an option value; both use the enum name, for
            // example "Monday".
            builder.AddAttribute(4, "value", BindConverter.FormatValue<DayOfWeek>(dagVanDeWeek));
            builder.AddAttribute(5, "onchange", EventCallback.Factory.CreateBinder<DayOfWeek>(this, setter, dagVanDeWeek));
            builder.SetUpdatesAttributeName("value");
            // Walks seven days from _dowStart, so the list always runs Monday to Sunday.
            for (DateTime dag = _dowStart; dag < _dowStart.AddDays(7); dag = dag.AddDays(1))
            {
                builder.OpenElement(6, "option");
                // The value is the culture-independent enum name, while the visible text below is
                // the localized day name.
                builder.AddAttribute(7, "value", dag.DayOfWeek.ToString());
                builder.AddContent(8, dag.ToString("dddd"));
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        /// <summary>
        /// Draws a month select with values 1 to 12 and localized month names, bound as an int.
        /// </summary>
        private void RenderMaandKeuze(RenderTreeBuilder builder, int maand, Action<int> setter, bool disabled)
        {
            builder.OpenElement(0, "select");
            builder.AddAttribute(1, "class", "form-select rb-inline");
            builder.AddAttribute(2, "size", "1");
            builder.AddAttribute(3, "disabled", disabled);
            builder.AddAttribute(4, "value", BindConverter.FormatValue(maand));
            builder.AddAttribute(5, "onchange", EventCallback.Factory.CreateBinder(this, setter, maand));
            builder.SetUpdatesAttributeName("value");
            for (int m = 1; m <= 12; m++)
            {
                builder.OpenElement(6, "option");
                builder.AddAttribute(7, "value", m.ToString());
                // The year and day only build a valid date; "MMMM" takes the month name from the
                // current culture.
                builder.AddContent(8, new DateTime(2000, m, 1).ToString("MMMM"));
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        /// <summary>
        /// Runs once per component instance, after the parameters are set and before the first
        /// render. Parameter values that change later are not read again into the cached fields.
        /// </summary>
        protected override Task OnInitializedAsync()
        {
            // Fails during initialization when neither parameter was bound.
            if (Taakplanning == null && Taak == null)
            {
                throw new Exception("Vereiste parameter niet ingesteld.");
            }

            // Also fails when both are bound, because the write-back target would be ambiguous.
            if (Taakplanning != null && Taak != null)
            {
                throw new Exception("Dubieuze parameter binding.");
            }

            // Can be null, which leaves the type at Wekelijks and fills every cached DTO with
            // defaults.
            var herhaling = Taak != null ? Taak.StandaardHerhaling : Taakplanning.Herhaling;

            // Moves forward at most six days. Example: on a Wednesday it adds five days to reach
            // the next Monday. On a Monday it does nothing.
            while (_dowStart.DayOfWeek != DayOfWeek.Monday)
            {
                _dowStart = _dowStart.AddDays(1);
            }

            // Any non-relative or null recurrence starts on the day variant, so only an incoming
            // relative DTO selects the relative radio.
            _maandelijksOpDag = herhaling is not RelatiefMaandelijkseHerhalingDto;
            _jaarlijksOpDag = herhaling is not RelatiefJaarlijkseHerhalingDto;

            // Checks the DTO types in a fixed order; a value matching none of them leaves the
            // default Wekelijks.
            if (herhaling is DagelijkseHerhalingDto)
            {
                _typeHerhaling = TypeHerhaling.Dagelijks;
            }
            else if (herhaling is WekelijkseHerhalingDto)
            {
                _typeHerhaling = TypeHerhaling.Wekelijks;
            }
            else if (herhaling is MaandelijkseHerhalingDto || herhaling is RelatiefMaandelijkseHerhalingDto)
            {
                _typeHerhaling = TypeHerhaling.Maandelijks;
            }
            else if (herhaling is JaarlijkseHerhalingDto || herhaling is RelatiefJaarlijkseHerhalingDto)
            {
                _typeHerhaling = TypeHerhaling.Jaarlijks;
            }

            // For the matching type, the field holds the parameter's own object, so later edits
            // change it in place. The other types get new defaults taken from today.
            _dagelijkseHerhaling = herhaling as DagelijkseHerhalingDto ?? new DagelijkseHerhalingDto { Interval = 1, IedereWerkdag = false };
            // The default weekly pattern sets only today's bit. Example: on a Friday, DayOfWeek 5
            // gives 1 << 5 = 32.
            _wekelijkseHerhaling = herhaling as WekelijkseHerhalingDto ?? new WekelijkseHerhalingDto { Interval = 1, DagenVanDeWeek = (1 << (int)DateTime.Now.DayOfWeek) };
            _maandelijkseHerhaling = herhaling as MaandelijkseHerhalingDto ?? new MaandelijkseHerhalingDto { Interval = 1, DagVanDeMaand = DateTime.Now.Day };
            _relatiefMaandelijkseHerhaling = herhaling as RelatiefMaandelijkseHerhalingDto ?? new RelatiefMaandelijkseHerhalingDto { Interval = 1, DagVanDeWeek = DateTime.Now.DayOfWeek, Week = 1 };
            _jaarlijkseHerhaling = herhaling as JaarlijkseHerhalingDto ?? new JaarlijkseHerhalingDto { Interval = 1, DagVanDeMaand = DateTime.Now.Day, Maand = DateTime.Now.Month };
            _relatiefJaarlijkseHerhaling = herhaling as RelatiefJaarlijkseHerhalingDto ?? new RelatiefJaarlijkseHerhalingDto { Interval = 1, DagVanDeWeek = DateTime.Now.DayOfWeek, Maand = DateTime.Now.Month, Week = 1 };

            return base.OnInitializedAsync();
        }

        /// <summary>
        /// The radio value is the enum name. After parsing, the cached DTO for that type, or the
        /// active monthly or yearly variant, is pushed to the parameter.
        /// </summary>
        private void OnChangeTypeHerhaling(ChangeEventArgs args)
        {
            // An unparsable value skips the update, but the component still re-renders.
            if (Enum.TryParse(args.Value?.ToString(), out TypeHerhaling th))
            {
                _typeHerhaling = th;
                switch (_typeHerhaling)
                {
                    case TypeHerhaling.Dagelijks:
                        SetHerhaling(_dagelijkseHerhaling);
                        break;
                    case TypeHerhaling.Wekelijks:
                        SetHerhaling(_wekelijkseHerhaling);
                        break;
                    case TypeHerhaling.Maandelijks:
                        // The monthly choice respects the remembered variant, so returning to
                        // Maandelijks restores the day or relative form last used.
                        SetHerhaling(_maandelijksOpDag ? _maandelijkseHerhaling : _relatiefMaandelijkseHerhaling);
                        break;
                    case TypeHerhaling.Jaarlijks:
                        SetHerhaling(_jaarlijksOpDag ? _jaarlijkseHerhaling : _relatiefJaarlijkseHerhaling);
                        break;
                    default:
                        break;
                }
            }
            
            // Forces a re-render, so the col-9 area switches to the chosen type's inputs.
            StateHasChanged();
        }

        /// <summary>
        /// Replaces the recurrence on whichever parameter is bound and notifies the parent only
        /// when the new value differs from the current one.
        /// </summary>
        private void SetHerhaling(HerhalingDto herhaling)
        {
            // Taak is checked first; OnInitializedAsync ensures that only one of the two
            // parameters is non-null.
            if (Taak != null)
            {
                // Passing the object already assigned does nothing, so no Changed event fires.
                if (Taak.StandaardHerhaling != herhaling)
                {
                    Taak.StandaardHerhaling = herhaling;
                    TaakChanged.InvokeAsync(Taak);
                }
            }
            else if (Taakplanning.Herhaling != herhaling)
            {
                Taakplanning.Herhaling = herhaling;
                TaakplanningChanged.InvokeAsync(Taakplanning);
            }
        }

        /// <summary>
        /// Sets only the every-workday flag; the interval keeps its value and is disabled in the
        /// next render. No SetHerhaling call is needed because the daily DTO stays the same object.
        /// </summary>
        private void OnChangeDagelijksInterval(ChangeEventArgs args)
        {
            // Any nonzero integer counts as every workday; an unparsable value leaves the flag as
            // it was.
            if (Int32.TryParse(args.Value?.ToString(), out int iedereWerkdag))
            {
                _dagelijkseHerhaling.IedereWerkdag = iedereWerkdag != 0;
            }
        }

        /// <summary>
        /// Sets or clears one day's bit, leaving the others unchanged. Example: clearing Monday
        /// from 10 gives 10 &amp; ~2 = 8.
        /// </summary>
        private void OnChangeWekelijksDag(DayOfWeek dayOfWeek, ChangeEventArgs args)
        {
            int dagVanDeWeek = (1 << (int)dayOfWeek);
            // Values that do not parse as a bool leave the mask unchanged.
            if (bool.TryParse(args.Value?.ToString(), out bool dagGeselecteerd))
            {
                if (dagGeselecteerd)
                {
                    _wekelijkseHerhaling.DagenVanDeWeek |= dagVanDeWeek;
                }
                else
                {
                    _wekelijkseHerhaling.DagenVanDeWeek &= ~dagVanDeWeek;
                }
            }
        }

        /// <summary>
        /// Records which monthly variant is active and pushes that variant's cached DTO to the
        /// parameter.
        /// </summary>
        private void OnChangeMaandelijksType(ChangeEventArgs args)
        {
            // A null value becomes an empty string and falls to the default case, so nothing
            // changes.
            switch ((args.Value?.ToString() ?? string.Empty).ToLower())
            {
                case "dag":
                    _maandelijksOpDag = true;
                    SetHerhaling(_maandelijkseHerhaling);
                    break;
                case "relatief":
                    _maandelijksOpDag = false;
                    SetHerhaling(_relatiefMaandelijkseHerhaling);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Same as the monthly handler, for the two yearly DTOs and _jaarlijksOpDag.
        /// </summary>
        private void OnChangeJaarlijksType(ChangeEventArgs args)
        {
            switch ((args.Value?.ToString() ?? string.Empty).ToLower())
            {
                case "dag":
                    _jaarlijksOpDag = true;
                    SetHerhaling(_jaarlijkseHerhaling);
                    break;
                case "relatief":
                    _jaarlijksOpDag = false;
                    SetHerhaling(_relatiefJaarlijkseHerhaling);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Writes one interval into both yearly DTOs, so switching between the day and relative
        /// variants keeps the same interval.
        /// </summary>
        private void OnChangeJaarInterval(ChangeEventArgs args)
        {
            if (Int32.TryParse(args.Value?.ToString(), out int interval))
            {
                // A non-numeric value is ignored and both intervals keep their previous value.
                _jaarlijkseHerhaling.Interval = _relatiefJaarlijkseHerhaling.Interval = interval;
            }
        }
    }
}
