/*
 * Shows a popup grid of country flags and reports which country is picked. AddCountries asks
 * IFlagViewFactory for one flag view per incoming country, puts it into that country's button and
 * hooks the button's click. A click moves the single shared SelectedView marker and the button's
 * "selected" state to that country, then raises CountrySelected with the DTO. SetSelectedCountry
 * runs the same highlight step without raising the event, and both routes share
 * _selectedCountryNodes to know which button to reset next. InitializeComponents fills fields for
 * 68 buttons, their "placeholder" holders and their click sounds, container first. The per-country
 * Up and Selected helpers drive those fields' state machines, while AddCountries and
 * SetSelectedCountry look their nodes up again by id.
 */
using System;
using System.Collections.Generic;
using Monosyne.Content;
using Monosyne.Scene.V3;
using ContentSystem.Scenes;
using Monosyne.Events;
using Monosyne.Scene.Common.V3;
using BB.Assets;
using BB.Features.Communication.StaticData.Dto;
using PackageAttributes;
using Ioc;
using SceneResourceAttribute = PackageAttributes.SceneResourceAttribute;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Fsm;

namespace BB.Features.Inventory.UserInfo.Country
{

    /// <summary>
    /// Binds this view to the flags popup scene. Each country has a button whose id is its
    /// lowercase flag code plus "_placeholder". Inside each button, a child named "placeholder"
    /// holds the flag image and, when that country is picked, the selection marker.
    /// </summary>
    [SceneResource("builtin/features/inventory/inventory_flags_popup", "flags.object")]
    public class CountriesView : UiControl, ICountriesView, Passport.Popups.Country.IPassportCountriesView
    {
        /// <summary>
        /// Format for a country button id. For example, flag code "ru" gives "ru_placeholder". The
        /// result must match an id in the scene or the lookup in GetCountryNodes finds nothing.
        /// </summary>
        private const string CountryButtonId = "{0}_placeholder";
        /// <summary>
        /// Id of the child inside each country button. The flag view and the selection marker are
        /// attached to it.
        /// </summary>
        private const string CountryPlaceholderId = "placeholder";

        /// <summary>
        /// Kept from the constructor and called only in AddCountries, once per incoming country,
        /// with the lowercased flag code. For example, flag "RU" asks it for the "ru" flag view.
        /// Whatever it returns is added as a child of that country's holder node, next to where the
        /// selection marker later goes.
        /// </summary>
        private readonly IFlagViewFactory _flagViewFactory;
        /// <summary>
        /// One marker instance shared by all countries. It is moved from button to button, so at
        /// most one country shows it at a time.
        /// </summary>
        private readonly SelectedView _selectedView;

        /// <summary>
        /// Button and flag holder of the country currently shown as selected. Null until the first
        /// selection, which is why SetSelectedCountryInternal checks it before resetting.
        /// </summary>
        private Tuple<ButtonNode, ColorCorrectionNode> _selectedCountryNodes;

        /// <summary>
        /// Parent node of every country button. InitializeComponents sets it first from _rootNode
        /// with id "flags_container". Every button field below is looked up under it, so it has to
        /// be assigned before any of them.
        /// </summary>
        private ControlNode _flags_container;
        /// <summary>
        /// One field per country button, 68 in all, each named "_" plus the button's scene id; for
        /// example "ru_placeholder" is stored in _ru_placeholder. They stay null until
        /// InitializeComponents runs. Besides InitializeComponents, which uses them to find the
        /// holders, only the per-country Up and Selected helpers read them. AddCountries,
        /// SetSelectedCountry and the click handlers find buttons again through GetCountryNodes.
        /// </summary>
        private ButtonNode _ru_placeholder;
        private ButtonNode _sa_placeholder;
        private ButtonNode _sk_placeholder;
        private ButtonNode _sb_placeholder;
        private ButtonNode _si_placeholder;
        private ButtonNode _es_placeholder;
        private ButtonNode _sg_placeholder;
        private ButtonNode _za_placeholder;
        private ButtonNode _lk_placeholder;
        private ButtonNode _tw_placeholder;
        private ButtonNode _kr_placeholder;
        private ButtonNode _se_placeholder;
        private ButtonNode _th_placeholder;
        private ButtonNode _ua_placeholder;
        private ButtonNode _ch_placeholder;
        private ButtonNode _tt_placeholder;
        /// <summary>
        /// Field names follow the scene ids exactly as written. This one matches "uk_placeholder",
        /// so GetCountryNodes reaches this button only for a DTO whose flag lowercases to "uk".
        /// </summary>
        private ButtonNode _uk_placeholder;
        private ButtonNode _tr_placeholder;
        private ButtonNode _us_placeholder;
        private ButtonNode _ve_placeholder;
        private ButtonNode _mo_placeholder;
        private ButtonNode _nl_placeholder;
        private ButtonNode _no_placeholder;
        private ButtonNode _nz_placeholder;
        private ButtonNode _pk_placeholder;
        private ButtonNode _ph_placeholder;
        private ButtonNode _ng_placeholder;
        private ButtonNode _pa_placeholder;
        private ButtonNode _pl_placeholder;
        private ButtonNode _pe_placeholder;
        private ButtonNode _pt_placeholder;
        private ButtonNode _pr_placeholder;
        private ButtonNode _ke_placeholder;
        private ButtonNode _lb_placeholder;
        private ButtonNode _my_placeholder;
        private ButtonNode _mx_placeholder;
        private ButtonNode _il_placeholder;
        private ButtonNode _it_placeholder;
        private ButtonNode _jp_placeholder;
        private ButtonNode _jo_placeholder;
        /// <summary>
        /// The leading underscore lets codes that are C# keywords, such as "is" here and "in" and
        /// "do" further down, form legal field names without an @ prefix.
        /// </summary>
        private ButtonNode _is_placeholder;
        private ButtonNode _in_placeholder;
        private ButtonNode _id_placeholder;
        private ButtonNode _ie_placeholder;
        private ButtonNode _bg_placeholder;
        private ButtonNode _ca_placeholder;
        private ButtonNode _be_placeholder;
        private ButtonNode _co_placeholder;
        private ButtonNode _cl_placeholder;
        private ButtonNode _bo_placeholder;
        private ButtonNode _cr_placeholder;
        private ButtonNode _do_placeholder;
        private ButtonNode _cn_placeholder;
        private ButtonNode _ba_placeholder;
        private ButtonNode _cz_placeholder;
        private ButtonNode _au_placeholder;
        private ButtonNode _ec_placeholder;
        private ButtonNode _fr_placeholder;
        private ButtonNode _br_placeholder;
        private ButtonNode _dk_placeholder;
        private ButtonNode _at_placeholder;
        private ButtonNode _eg_placeholder;
        private ButtonNode _de_placeholder;
        private ButtonNode _bd_placeholder;
        private ButtonNode _fi_placeholder;
        private ButtonNode _gr_placeholder;
        private ButtonNode _hk_placeholder;
        /// <summary>
        /// Last of the button fields. The same order of codes is used for the holder fields, the
        /// sound fields, the helper methods and InitializeComponents. A country added to one group
        /// needs a matching entry in each of the others.
        /// </summary>
        private ButtonNode _ar_placeholder;
        /// <summary>
        /// Flag holders, one per button, each named after its button field plus "_placeholder"
        /// because it is the button's child with id "placeholder". For example, the child of
        /// _ru_placeholder is stored in _ru_placeholder_placeholder. AddCountries and
        /// SetSelectedCountryInternal attach the flag view and the marker to this same kind of
        /// node, but they find it again through GetCountryNodes rather than reading these fields.
        /// </summary>
        private ColorCorrectionNode _ru_placeholder_placeholder;
        private ColorCorrectionNode _sa_placeholder_placeholder;
        private ColorCorrectionNode _sk_placeholder_placeholder;
        private ColorCorrectionNode _sb_placeholder_placeholder;
        private ColorCorrectionNode _si_placeholder_placeholder;
        private ColorCorrectionNode _es_placeholder_placeholder;
        private ColorCorrectionNode _sg_placeholder_placeholder;
        private ColorCorrectionNode _za_placeholder_placeholder;
        private ColorCorrectionNode _lk_placeholder_placeholder;
        private ColorCorrectionNode _tw_placeholder_placeholder;
        private ColorCorrectionNode _kr_placeholder_placeholder;
        private ColorCorrectionNode _se_placeholder_placeholder;
        private ColorCorrectionNode _th_placeholder_placeholder;
        private ColorCorrectionNode _ua_placeholder_placeholder;
        private ColorCorrectionNode _ch_placeholder_placeholder;
        private ColorCorrectionNode _tt_placeholder_placeholder;
        private ColorCorrectionNode _uk_placeholder_placeholder;
        private ColorCorrectionNode _tr_placeholder_placeholder;
        private ColorCorrectionNode _us_placeholder_placeholder;
        private ColorCorrectionNode _ve_placeholder_placeholder;
        private ColorCorrectionNode _mo_placeholder_placeholder;
        private ColorCorrectionNode _nl_placeholder_placeholder;
        private ColorCorrectionNode _no_placeholder_placeholder;
        private ColorCorrectionNode _nz_placeholder_placeholder;
        private ColorCorrectionNode _pk_placeholder_placeholder;
        private ColorCorrectionNode _ph_placeholder_placeholder;
        private ColorCorrectionNode _ng_placeholder_placeholder;
        private ColorCorrectionNode _pa_placeholder_placeholder;
        private ColorCorrectionNode _pl_placeholder_placeholder;
        private ColorCorrectionNode _pe_placeholder_placeholder;
        private ColorCorrectionNode _pt_placeholder_placeholder;
        private ColorCorrectionNode _pr_placeholder_placeholder;
        private ColorCorrectionNode _ke_placeholder_placeholder;
        private ColorCorrectionNode _lb_placeholder_placeholder;
        private ColorCorrectionNode _my_placeholder_placeholder;
        private ColorCorrectionNode _mx_placeholder_placeholder;
        private ColorCorrectionNode _il_placeholder_placeholder;
        private ColorCorrectionNode _it_placeholder_placeholder;
        private ColorCorrectionNode _jp_placeholder_placeholder;
        private ColorCorrectionNode _jo_placeholder_placeholder;
        private ColorCorrectionNode _is_placeholder_placeholder;
        private ColorCorrectionNode _in_placeholder_placeholder;
        private ColorCorrectionNode _id_placeholder_placeholder;
        private ColorCorrectionNode _ie_placeholder_placeholder;
        private ColorCorrectionNode _bg_placeholder_placeholder;
        private ColorCorrectionNode _ca_placeholder_placeholder;
        private ColorCorrectionNode _be_placeholder_placeholder;
        private ColorCorrectionNode _co_placeholder_placeholder;
        private ColorCorrectionNode _cl_placeholder_placeholder;
        private ColorCorrectionNode _bo_placeholder_placeholder;
        private ColorCorrectionNode _cr_placeholder_placeholder;
        private ColorCorrectionNode _do_placeholder_placeholder;
        private ColorCorrectionNode _cn_placeholder_placeholder;
        private ColorCorrectionNode _ba_placeholder_placeholder;
        private ColorCorrectionNode _cz_placeholder_placeholder;
        private ColorCorrectionNode _au_placeholder_placeholder;
        private ColorCorrectionNode _ec_placeholder_placeholder;
        private ColorCorrectionNode _fr_placeholder_placeholder;
        private ColorCorrectionNode _br_placeholder_placeholder;
        private ColorCorrectionNode _dk_placeholder_placeholder;
        private ColorCorrectionNode _at_placeholder_placeholder;
        private ColorCorrectionNode _eg_placeholder_placeholder;
        private ColorCorrectionNode _de_placeholder_placeholder;
        private ColorCorrectionNode _bd_placeholder_placeholder;
        private ColorCorrectionNode _fi_placeholder_placeholder;
        private ColorCorrectionNode _gr_placeholder_placeholder;
        private ColorCorrectionNode _hk_placeholder_placeholder;
        /// <summary>
        /// Like every holder field, this one is assigned only after its button field, because
        /// InitializeComponents calls FindById on the button to reach it.
        /// </summary>
        private ColorCorrectionNode _ar_placeholder_placeholder;
        /// <summary>
        /// Click sounds, one per country. Each name joins the button id, the holder id and the
        /// sound id "mc_sfxButtonSound" with underscores, so "ru_placeholder", "placeholder" and
        /// "mc_sfxButtonSound" give _ru_placeholder_placeholder_mc_sfxButtonSound. Each sound is
        /// found inside its holder, the same node that receives the flag view and the selection
        /// marker.
        /// </summary>
        private SoundNode _ru_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _sa_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _sk_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _sb_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _si_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _es_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _sg_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _za_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _lk_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _tw_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _kr_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _se_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _th_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _ua_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _ch_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _tt_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _uk_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _tr_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _us_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _ve_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _mo_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _nl_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _no_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _nz_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _pk_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _ph_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _ng_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _pa_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _pl_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _pe_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _pt_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _pr_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _ke_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _lb_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _my_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _mx_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _il_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _it_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _jp_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _jo_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _is_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _in_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _id_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _ie_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _bg_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _ca_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _be_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _co_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _cl_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _bo_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _cr_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _do_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _cn_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _ba_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _cz_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _au_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _ec_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _fr_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _br_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _dk_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _at_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _eg_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _de_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _bd_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _fi_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _gr_placeholder_placeholder_mc_sfxButtonSound;
        private SoundNode _hk_placeholder_placeholder_mc_sfxButtonSound;
        /// <summary>
        /// The sound is the third level of each country's chain: button, then holder, then sound.
        /// The sound node has to stay inside the holder in the scene for this lookup to reach it.
        /// </summary>
        private SoundNode _ar_placeholder_placeholder_mc_sfxButtonSound;

        /// <summary>
        /// Starts with an empty handler, so raising the event needs no null check even when nobody
        /// has subscribed.
        /// </summary>
        public event Action<CountryDto> CountrySelected = (a) => { };

        /// <summary>
        /// Receives the scene root and the content manager for the UiControl base, plus two
        /// factories. The flag factory is kept for AddCountries. The UI factory is used once, here,
        /// to build the marker, and it is not stored.
        /// </summary>
        public CountriesView(ContainerNode rootNode, 
            IHierarchicContentManager contentManager, 
            IUiFactory uiFactory,
            IFlagViewFactory flagViewFactory) : base(rootNode, contentManager)
        {
            // Stored in a readonly field, so the flag factory cannot be swapped after construction
            // and every AddCountries call uses this same instance.
            _flagViewFactory = flagViewFactory;
            // Created once here and reused for every selection; SetSelectedCountryInternal only
            // re-parents it.
            _selectedView = uiFactory.Create<SelectedView>(true);
        }
        /// <summary>
        /// Adds a flag to each listed country's button and wires its click. Every listed flag code
        /// needs a matching button in the scene. Each call adds another flag child and another
        /// click handler to the same buttons, so one call per view is assumed. An empty collection
        /// leaves the grid untouched.
        /// </summary>
        public void AddCountries(IReadOnlyCollection<CountryDto> countries)
        {
            // Each entry adds one flag and one click handler, in the collection's order. A null
            // collection makes foreach throw NullReferenceException before anything is wired. A
            // code listed twice, such as two entries with flag "fr", puts two flag views into the
            // "fr" holder and two handlers on its button. One click then runs the selection step
            // twice, ending with "fr" selected, and raises CountrySelected twice, once per
            // captured DTO.
            foreach (var country in countries)
            {
                // Scene ids are lowercase, so a code sent as "RU" still resolves to
                // "ru_placeholder".
                var countryCode = country.flag.ToLowerInvariant();
                // If an entry's flag is null, the lowercasing just above throws
                // NullReferenceException before this call. Entries earlier in the loop keep their
                // flags and handlers; later ones are never wired. A flag view is made before the
                // button is looked up, so every entry costs one factory call even when its code
                // repeats an earlier one.
                var child = _flagViewFactory.Create(countryCode);
                // The returned tuple is captured by the click handler below and later stored by
                // SetSelectedCountryInternal. The nodes found here are therefore the ones reset
                // when another country is picked afterwards.
                var nodes = GetCountryNodes(countryCode);

                // The lambda captures this iteration's country and nodes. Each button therefore
                // reports its own country, not the last one in the loop.
                nodes.Item1.Clicked += () =>
                {
                    // Highlighting happens before subscribers are told. A handler that reads the
                    // view then already sees the new selection.
                    SetSelectedCountryInternal(nodes);
                    // Passes the DTO object taken from the collection given to AddCountries; no
                    // new object is made here. Highlighting has already happened, so a subscriber
                    // that throws still leaves the new country shown as selected.
                    CountrySelected(country);
                };

                // The flag goes under the inner holder, not the button itself. The marker is added
                // to that same holder later.
                nodes.Item2.AddChild(child);
            }
        }        
        /// <summary>
        /// Shows a country as selected without raising CountrySelected. This lets callers restore a
        /// saved choice without it being reported back as a new pick.
        /// </summary>
        public void SetSelectedCountry(CountryDto country)
        {
            // Neither the country nor its flag may be null; either would throw
            // NullReferenceException here, before any node changes. Lowercasing matches
            // AddCountries, so flag "DE" resolves to "de_placeholder" on both paths.
            var nodes = GetCountryNodes(country.flag.ToLowerInvariant());
            // Selecting here before AddCountries has run still moves the marker and the button
            // state. Neither step depends on a flag view being present, only on the button and its
            // "placeholder" child existing in the scene.
            SetSelectedCountryInternal(nodes);
        }

        /// <summary>
        /// Resolves a country's button and flag holder from the scene each time instead of using
        /// the per-country fields. The id is built as in CountryButtonId, for example "de" becomes
        /// "de_placeholder".
        /// </summary>
        private Tuple<ButtonNode, ColorCorrectionNode> GetCountryNodes(string countryId)
        {
            // Builds the id from CountryButtonId, so "br" gives "br_placeholder". The search
            // starts from Content rather than from _flags_container, and this path does not read
            // the fields filled in InitializeComponents.
            var button = Content.FindById<ButtonNode>(string.Format(CountryButtonId, countryId));
            // Searches from the found button, not from the container, because every button has a
            // child with the same id "placeholder".
            var flag = button.FindById<ColorCorrectionNode>(CountryPlaceholderId);
            // A new tuple is made on every call, so two lookups of the same country give different
            // tuple objects holding the same two nodes. Nothing here compares tuples, so this does
            // not change how selection behaves.
            return new Tuple<ButtonNode, ColorCorrectionNode>(button, flag);
        }

        /// <summary>
        /// Moves the highlight to the given country. The old button is returned to its "up" state
        /// and loses the marker before the new one gets them. Picking the same country again runs
        /// both steps on it and ends up selected.
        /// </summary>
        private void SetSelectedCountryInternal(Tuple<ButtonNode, ColorCorrectionNode> nodes)
        {
            // This block is skipped on the first selection, because nothing is highlighted yet.
            // Trace: pick "it" first, then "fr". The first call only marks "it". The second sends
            // "up" to the "it" button and takes the marker out of the "it" holder, then marks
            // "fr".
            if (_selectedCountryNodes != null)
            {
                // Clears the visual state of the previous button. Without this, two flags would
                // look selected.
                _selectedCountryNodes.Item1.StateMachine.SendEvent(new ParamEvent<string>("up"));

                // The marker must come off its old parent first, because the single shared
                // instance is added to the new holder below.
                _selectedCountryNodes.Item2.RemoveChild(_selectedView);
            }

            // Stored before the new state is sent. Once this method returns, the field names the
            // button and holder that carry the marker, so the next call resets exactly these
            // nodes.
            _selectedCountryNodes = nodes;
            // Same "selected" event name as the per-country helpers below; it has to match a state
            // the button's state machine knows.
            _selectedCountryNodes.Item1.StateMachine.SendEvent(new ParamEvent<string>("selected"));

            // Added only after the removal above, so the one marker instance ends under a single
            // holder. There it sits beside the flag view that AddCountries put into the same
            // holder.
            _selectedCountryNodes.Item2.AddChild(_selectedView);
        }
        
        /// <summary>
        /// The per-country helpers below all follow this pattern: "up" resets one button and
        /// "selected" marks it. The _Async forms return the task from SendEventAsync instead of
        /// firing and forgetting.
        /// </summary>
        private void Ru_placeholder_Up()
        {
             // Uses the plain string form of SendEvent, while SetSelectedCountryInternal wraps the
             // same name in ParamEvent<string>; both carry the name "up". Calling this before
             // InitializeComponents has set _ru_placeholder reads a null field and throws
             // NullReferenceException.
             _ru_placeholder.StateMachine.SendEvent("up"); 
        }

        /// <summary>
        /// Since this method is not marked async, any exception SendEventAsync throws before it
        /// returns a task reaches the caller directly rather than through a task.
        /// </summary>
        private System.Threading.Tasks.Task Ru_placeholder_Up_Async()
        {
             // Returns the task from SendEventAsync untouched. This method neither awaits it nor
             // checks its outcome, so any waiting is up to the caller. It passes the button node
             // itself, while the sync form above goes to the button's state machine directly.
             return  SendEventAsync(_ru_placeholder, "up");
        }

        /// <summary>
        /// Changes only the button's state machine. Unlike SetSelectedCountryInternal, it neither
        /// moves _selectedView nor updates _selectedCountryNodes. After Ru_placeholder_Selected, a
        /// later selection of another country sends "up" only to the stored button, so the "ru"
        /// button gets no "up" unless it was the stored one.
        /// </summary>
        private void Ru_placeholder_Selected()
        {
             // Sends "selected", the same name SetSelectedCountryInternal uses, in the plain
             // string form used by Ru_placeholder_Up.
             _ru_placeholder.StateMachine.SendEvent("selected"); 
        }

        /// <summary>
        /// The async counterpart of Ru_placeholder_Selected, with the same event name. Like it, it
        /// leaves the marker and the stored selection alone.
        /// </summary>
        private System.Threading.Tasks.Task Ru_placeholder_Selected_Async()
        {
             // Same task handling as Ru_placeholder_Up_Async: the task is handed back as it is,
             // and nothing here awaits it.
             return  SendEventAsync(_ru_placeholder, "selected");
        }

        /// <summary>
        /// The same four methods as the "ru" block, bound to _sa_placeholder. The blocks differ
        /// only in the field they read, and every block sends just the two names "up" and
        /// "selected".
        /// </summary>
        private void Sa_placeholder_Up()
        {
             _sa_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Sa_placeholder_Up_Async()
        {
             return  SendEventAsync(_sa_placeholder, "up");
        }

        private void Sa_placeholder_Selected()
        {
             _sa_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Sa_placeholder_Selected_Async()
        {
             return  SendEventAsync(_sa_placeholder, "selected");
        }

        private void Sk_placeholder_Up()
        {
             _sk_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Sk_placeholder_Up_Async()
        {
             return  SendEventAsync(_sk_placeholder, "up");
        }

        private void Sk_placeholder_Selected()
        {
             _sk_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Sk_placeholder_Selected_Async()
        {
             return  SendEventAsync(_sk_placeholder, "selected");
        }

        /// <summary>
        /// Bound to _sb_placeholder, which InitializeComponents assigns from id "sb_placeholder".
        /// If that id changes in the scene, the lookup string has to change with it for these
        /// helpers to reach a node.
        /// </summary>
        private void Sb_placeholder_Up()
        {
             _sb_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Sb_placeholder_Up_Async()
        {
             return  SendEventAsync(_sb_placeholder, "up");
        }

        private void Sb_placeholder_Selected()
        {
             _sb_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Sb_placeholder_Selected_Async()
        {
             return  SendEventAsync(_sb_placeholder, "selected");
        }

        private void Si_placeholder_Up()
        {
             _si_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Si_placeholder_Up_Async()
        {
             return  SendEventAsync(_si_placeholder, "up");
        }

        private void Si_placeholder_Selected()
        {
             _si_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Si_placeholder_Selected_Async()
        {
             return  SendEventAsync(_si_placeholder, "selected");
        }

        /// <summary>
        /// These helpers send the event name without checking the button's current state first.
        /// What the button does with "up" or "selected" is decided by its own state machine.
        /// </summary>
        private void Es_placeholder_Up()
        {
             _es_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Es_placeholder_Up_Async()
        {
             return  SendEventAsync(_es_placeholder, "up");
        }

        private void Es_placeholder_Selected()
        {
             _es_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Es_placeholder_Selected_Async()
        {
             return  SendEventAsync(_es_placeholder, "selected");
        }

        private void Sg_placeholder_Up()
        {
             _sg_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Sg_placeholder_Up_Async()
        {
             return  SendEventAsync(_sg_placeholder, "up");
        }

        private void Sg_placeholder_Selected()
        {
             _sg_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Sg_placeholder_Selected_Async()
        {
             return  SendEventAsync(_sg_placeholder, "selected");
        }

        /// <summary>
        /// The two paths for "za" differ. SetSelectedCountry with flag "ZA" moves the marker and
        /// the button state together. Za_placeholder_Selected switches only this button's state and
        /// leaves the marker wherever it was.
        /// </summary>
        private void Za_placeholder_Up()
        {
             _za_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Za_placeholder_Up_Async()
        {
             return  SendEventAsync(_za_placeholder, "up");
        }

        private void Za_placeholder_Selected()
        {
             _za_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Za_placeholder_Selected_Async()
        {
             return  SendEventAsync(_za_placeholder, "selected");
        }

        private void Lk_placeholder_Up()
        {
             _lk_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Lk_placeholder_Up_Async()
        {
             return  SendEventAsync(_lk_placeholder, "up");
        }

        private void Lk_placeholder_Selected()
        {
             _lk_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Lk_placeholder_Selected_Async()
        {
             return  SendEventAsync(_lk_placeholder, "selected");
        }

        /// <summary>
        /// None of these helpers raises Clicked or CountrySelected. They only send a state-machine
        /// event to the one button named by their field.
        /// </summary>
        private void Tw_placeholder_Up()
        {
             _tw_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Tw_placeholder_Up_Async()
        {
             return  SendEventAsync(_tw_placeholder, "up");
        }

        private void Tw_placeholder_Selected()
        {
             _tw_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Tw_placeholder_Selected_Async()
        {
             return  SendEventAsync(_tw_placeholder, "selected");
        }

        private void Kr_placeholder_Up()
        {
             _kr_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Kr_placeholder_Up_Async()
        {
             return  SendEventAsync(_kr_placeholder, "up");
        }

        private void Kr_placeholder_Selected()
        {
             _kr_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Kr_placeholder_Selected_Async()
        {
             return  SendEventAsync(_kr_placeholder, "selected");
        }

        private void Se_placeholder_Up()
        {
             _se_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Se_placeholder_Up_Async()
        {
             return  SendEventAsync(_se_placeholder, "up");
        }

        private void Se_placeholder_Selected()
        {
             _se_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Se_placeholder_Selected_Async()
        {
             return  SendEventAsync(_se_placeholder, "selected");
        }

        /// <summary>
        /// The void form gives the caller nothing to wait on. Where ordering against later steps
        /// matters, the _Async form below returns the task from SendEventAsync.
        /// </summary>
        private void Th_placeholder_Up()
        {
             _th_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Th_placeholder_Up_Async()
        {
             return  SendEventAsync(_th_placeholder, "up");
        }

        private void Th_placeholder_Selected()
        {
             _th_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Th_placeholder_Selected_Async()
        {
             return  SendEventAsync(_th_placeholder, "selected");
        }

        private void Ua_placeholder_Up()
        {
             _ua_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Ua_placeholder_Up_Async()
        {
             return  SendEventAsync(_ua_placeholder, "up");
        }

        private void Ua_placeholder_Selected()
        {
             _ua_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Ua_placeholder_Selected_Async()
        {
             return  SendEventAsync(_ua_placeholder, "selected");
        }

        private void Ch_placeholder_Up()
        {
             _ch_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Ch_placeholder_Up_Async()
        {
             return  SendEventAsync(_ch_placeholder, "up");
        }

        private void Ch_placeholder_Selected()
        {
             _ch_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Ch_placeholder_Selected_Async()
        {
             return  SendEventAsync(_ch_placeholder, "selected");
        }

        private void Tt_placeholder_Up()
        {
             _tt_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Tt_placeholder_Up_Async()
        {
             return  SendEventAsync(_tt_placeholder, "up");
        }

        private void Tt_placeholder_Selected()
        {
             _tt_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Tt_placeholder_Selected_Async()
        {
             return  SendEventAsync(_tt_placeholder, "selected");
        }

        /// <summary>
        /// The "uk" helpers act on the field found as "uk_placeholder". Each helper name is the
        /// scene id with its first letter capitalized, the same rule every block follows, so "th"
        /// gives Th_placeholder_Up.
        /// </summary>
        private void Uk_placeholder_Up()
        {
             _uk_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Uk_placeholder_Up_Async()
        {
             return  SendEventAsync(_uk_placeholder, "up");
        }

        private void Uk_placeholder_Selected()
        {
             _uk_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Uk_placeholder_Selected_Async()
        {
             return  SendEventAsync(_uk_placeholder, "selected");
        }

        /// <summary>
        /// The literal "up" appears in two helpers per country, 136 in all, plus once in
        /// SetSelectedCountryInternal, and "selected" appears just as often. Renaming either event
        /// in the scene's state machines means editing every one of these strings.
        /// </summary>
        private void Tr_placeholder_Up()
        {
             _tr_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Tr_placeholder_Up_Async()
        {
             return  SendEventAsync(_tr_placeholder, "up");
        }

        private void Tr_placeholder_Selected()
        {
             _tr_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Tr_placeholder_Selected_Async()
        {
             return  SendEventAsync(_tr_placeholder, "selected");
        }

        private void Us_placeholder_Up()
        {
             _us_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Us_placeholder_Up_Async()
        {
             return  SendEventAsync(_us_placeholder, "up");
        }

        private void Us_placeholder_Selected()
        {
             _us_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Us_placeholder_Selected_Async()
        {
             return  SendEventAsync(_us_placeholder, "selected");
        }

        private void Ve_placeholder_Up()
        {
             _ve_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Ve_placeholder_Up_Async()
        {
             return  SendEventAsync(_ve_placeholder, "up");
        }

        private void Ve_placeholder_Selected()
        {
             _ve_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Ve_placeholder_Selected_Async()
        {
             return  SendEventAsync(_ve_placeholder, "selected");
        }

        /// <summary>
        /// An Up call here on the button held in _selectedCountryNodes resets that button's state.
        /// It leaves the marker in its holder and the field still pointing at it, so the next
        /// selection sends "up" to it again and removes the marker.
        /// </summary>
        private void Mo_placeholder_Up()
        {
             _mo_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Mo_placeholder_Up_Async()
        {
             return  SendEventAsync(_mo_placeholder, "up");
        }

        private void Mo_placeholder_Selected()
        {
             _mo_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Mo_placeholder_Selected_Async()
        {
             return  SendEventAsync(_mo_placeholder, "selected");
        }

        private void Nl_placeholder_Up()
        {
             _nl_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Nl_placeholder_Up_Async()
        {
             return  SendEventAsync(_nl_placeholder, "up");
        }

        private void Nl_placeholder_Selected()
        {
             _nl_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Nl_placeholder_Selected_Async()
        {
             return  SendEventAsync(_nl_placeholder, "selected");
        }

        /// <summary>
        /// The field is read each time a helper runs, so the helper acts on whatever node
        /// InitializeComponents last stored there.
        /// </summary>
        private void No_placeholder_Up()
        {
             _no_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task No_placeholder_Up_Async()
        {
             return  SendEventAsync(_no_placeholder, "up");
        }

        private void No_placeholder_Selected()
        {
             _no_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task No_placeholder_Selected_Async()
        {
             return  SendEventAsync(_no_placeholder, "selected");
        }

        private void Nz_placeholder_Up()
        {
             _nz_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Nz_placeholder_Up_Async()
        {
             return  SendEventAsync(_nz_placeholder, "up");
        }

        private void Nz_placeholder_Selected()
        {
             _nz_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Nz_placeholder_Selected_Async()
        {
             return  SendEventAsync(_nz_placeholder, "selected");
        }

        /// <summary>
        /// These helpers never send "up" to any other button first. Only SetSelectedCountryInternal
        /// pairs the reset of the previous button with the new selection.
        /// </summary>
        private void Pk_placeholder_Up()
        {
             _pk_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Pk_placeholder_Up_Async()
        {
             return  SendEventAsync(_pk_placeholder, "up");
        }

        private void Pk_placeholder_Selected()
        {
             _pk_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Pk_placeholder_Selected_Async()
        {
             return  SendEventAsync(_pk_placeholder, "selected");
        }

        private void Ph_placeholder_Up()
        {
             _ph_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Ph_placeholder_Up_Async()
        {
             return  SendEventAsync(_ph_placeholder, "up");
        }

        private void Ph_placeholder_Selected()
        {
             _ph_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Ph_placeholder_Selected_Async()
        {
             return  SendEventAsync(_ph_placeholder, "selected");
        }

        /// <summary>
        /// No helper takes a country code as an argument. Acting on a country chosen at runtime
        /// goes through GetCountryNodes and SetSelectedCountryInternal instead.
        /// </summary>
        private void Ng_placeholder_Up()
        {
             _ng_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Ng_placeholder_Up_Async()
        {
             return  SendEventAsync(_ng_placeholder, "up");
        }

        private void Ng_placeholder_Selected()
        {
             _ng_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Ng_placeholder_Selected_Async()
        {
             return  SendEventAsync(_ng_placeholder, "selected");
        }

        private void Pa_placeholder_Up()
        {
             _pa_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Pa_placeholder_Up_Async()
        {
             return  SendEventAsync(_pa_placeholder, "up");
        }

        private void Pa_placeholder_Selected()
        {
             _pa_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Pa_placeholder_Selected_Async()
        {
             return  SendEventAsync(_pa_placeholder, "selected");
        }

        /// <summary>
        /// Bound to _pl_placeholder. Like every helper it takes no argument, because the target
        /// button is fixed by the field it reads.
        /// </summary>
        private void Pl_placeholder_Up()
        {
             _pl_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Pl_placeholder_Up_Async()
        {
             return  SendEventAsync(_pl_placeholder, "up");
        }

        private void Pl_placeholder_Selected()
        {
             _pl_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Pl_placeholder_Selected_Async()
        {
             return  SendEventAsync(_pl_placeholder, "selected");
        }

        private void Pe_placeholder_Up()
        {
             _pe_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Pe_placeholder_Up_Async()
        {
             return  SendEventAsync(_pe_placeholder, "up");
        }

        private void Pe_placeholder_Selected()
        {
             _pe_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Pe_placeholder_Selected_Async()
        {
             return  SendEventAsync(_pe_placeholder, "selected");
        }

        private void Pt_placeholder_Up()
        {
             _pt_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Pt_placeholder_Up_Async()
        {
             return  SendEventAsync(_pt_placeholder, "up");
        }

        private void Pt_placeholder_Selected()
        {
             _pt_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Pt_placeholder_Selected_Async()
        {
             return  SendEventAsync(_pt_placeholder, "selected");
        }

        private void Pr_placeholder_Up()
        {
             _pr_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Pr_placeholder_Up_Async()
        {
             return  SendEventAsync(_pr_placeholder, "up");
        }

        private void Pr_placeholder_Selected()
        {
             _pr_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Pr_placeholder_Selected_Async()
        {
             return  SendEventAsync(_pr_placeholder, "selected");
        }

        /// <summary>
        /// Helpers exist for all 68 buttons found in InitializeComponents, not only for the
        /// countries passed to AddCountries. They can therefore target a button that has no flag
        /// view or click handler yet.
        /// </summary>
        private void Ke_placeholder_Up()
        {
             _ke_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Ke_placeholder_Up_Async()
        {
             return  SendEventAsync(_ke_placeholder, "up");
        }

        private void Ke_placeholder_Selected()
        {
             _ke_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Ke_placeholder_Selected_Async()
        {
             return  SendEventAsync(_ke_placeholder, "selected");
        }

        private void Lb_placeholder_Up()
        {
             _lb_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Lb_placeholder_Up_Async()
        {
             return  SendEventAsync(_lb_placeholder, "up");
        }

        private void Lb_placeholder_Selected()
        {
             _lb_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Lb_placeholder_Selected_Async()
        {
             return  SendEventAsync(_lb_placeholder, "selected");
        }

        /// <summary>
        /// The sync and async forms of the same event reach the button by different routes: the
        /// sync form calls the state machine's SendEvent, and the async form hands the button to
        /// SendEventAsync.
        /// </summary>
        private void My_placeholder_Up()
        {
             _my_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task My_placeholder_Up_Async()
        {
             return  SendEventAsync(_my_placeholder, "up");
        }

        private void My_placeholder_Selected()
        {
             _my_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task My_placeholder_Selected_Async()
        {
             return  SendEventAsync(_my_placeholder, "selected");
        }

        private void Mx_placeholder_Up()
        {
             _mx_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Mx_placeholder_Up_Async()
        {
             return  SendEventAsync(_mx_placeholder, "up");
        }

        private void Mx_placeholder_Selected()
        {
             _mx_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Mx_placeholder_Selected_Async()
        {
             return  SendEventAsync(_mx_placeholder, "selected");
        }

        /// <summary>
        /// For "il", a click and Il_placeholder_Selected do different things. The click runs
        /// SetSelectedCountryInternal and raises CountrySelected, while this helper only sends
        /// "selected" to _il_placeholder.
        /// </summary>
        private void Il_placeholder_Up()
        {
             _il_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Il_placeholder_Up_Async()
        {
             return  SendEventAsync(_il_placeholder, "up");
        }

        private void Il_placeholder_Selected()
        {
             _il_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Il_placeholder_Selected_Async()
        {
             return  SendEventAsync(_il_placeholder, "selected");
        }

        private void It_placeholder_Up()
        {
             _it_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task It_placeholder_Up_Async()
        {
             return  SendEventAsync(_it_placeholder, "up");
        }

        private void It_placeholder_Selected()
        {
             _it_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task It_placeholder_Selected_Async()
        {
             return  SendEventAsync(_it_placeholder, "selected");
        }

        private void Jp_placeholder_Up()
        {
             _jp_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Jp_placeholder_Up_Async()
        {
             return  SendEventAsync(_jp_placeholder, "up");
        }

        private void Jp_placeholder_Selected()
        {
             _jp_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Jp_placeholder_Selected_Async()
        {
             return  SendEventAsync(_jp_placeholder, "selected");
        }

        private void Jo_placeholder_Up()
        {
             _jo_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Jo_placeholder_Up_Async()
        {
             return  SendEventAsync(_jo_placeholder, "up");
        }

        private void Jo_placeholder_Selected()
        {
             _jo_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Jo_placeholder_Selected_Async()
        {
             return  SendEventAsync(_jo_placeholder, "selected");
        }

        /// <summary>
        /// Method names begin with a capital letter, so the "is" code forms Is_placeholder_Up,
        /// which does not clash with the lowercase C# keyword. The same holds for the In and Do
        /// blocks.
        /// </summary>
        private void Is_placeholder_Up()
        {
             _is_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Is_placeholder_Up_Async()
        {
             return  SendEventAsync(_is_placeholder, "up");
        }

        private void Is_placeholder_Selected()
        {
             _is_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Is_placeholder_Selected_Async()
        {
             return  SendEventAsync(_is_placeholder, "selected");
        }

        /// <summary>
        /// The "in" block targets the button stored from "in_placeholder". The capital letter and
        /// the "_placeholder" suffix keep its names clear of the keyword.
        /// </summary>
        private void In_placeholder_Up()
        {
             _in_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task In_placeholder_Up_Async()
        {
             return  SendEventAsync(_in_placeholder, "up");
        }

        private void In_placeholder_Selected()
        {
             _in_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task In_placeholder_Selected_Async()
        {
             return  SendEventAsync(_in_placeholder, "selected");
        }

        private void Id_placeholder_Up()
        {
             _id_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Id_placeholder_Up_Async()
        {
             return  SendEventAsync(_id_placeholder, "up");
        }

        private void Id_placeholder_Selected()
        {
             _id_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Id_placeholder_Selected_Async()
        {
             return  SendEventAsync(_id_placeholder, "selected");
        }

        private void Ie_placeholder_Up()
        {
             _ie_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Ie_placeholder_Up_Async()
        {
             return  SendEventAsync(_ie_placeholder, "up");
        }

        private void Ie_placeholder_Selected()
        {
             _ie_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Ie_placeholder_Selected_Async()
        {
             return  SendEventAsync(_ie_placeholder, "selected");
        }

        private void Bg_placeholder_Up()
        {
             _bg_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Bg_placeholder_Up_Async()
        {
             return  SendEventAsync(_bg_placeholder, "up");
        }

        private void Bg_placeholder_Selected()
        {
             _bg_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Bg_placeholder_Selected_Async()
        {
             return  SendEventAsync(_bg_placeholder, "selected");
        }

        /// <summary>
        /// Calling Ca_placeholder_Up before InitializeComponents, like any helper, reads a null
        /// field and throws NullReferenceException. The sync forms throw it inside the helper
        /// itself.
        /// </summary>
        private void Ca_placeholder_Up()
        {
             _ca_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Ca_placeholder_Up_Async()
        {
             return  SendEventAsync(_ca_placeholder, "up");
        }

        private void Ca_placeholder_Selected()
        {
             _ca_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Ca_placeholder_Selected_Async()
        {
             return  SendEventAsync(_ca_placeholder, "selected");
        }

        private void Be_placeholder_Up()
        {
             _be_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Be_placeholder_Up_Async()
        {
             return  SendEventAsync(_be_placeholder, "up");
        }

        private void Be_placeholder_Selected()
        {
             _be_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Be_placeholder_Selected_Async()
        {
             return  SendEventAsync(_be_placeholder, "selected");
        }

        private void Co_placeholder_Up()
        {
             _co_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Co_placeholder_Up_Async()
        {
             return  SendEventAsync(_co_placeholder, "up");
        }

        private void Co_placeholder_Selected()
        {
             _co_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Co_placeholder_Selected_Async()
        {
             return  SendEventAsync(_co_placeholder, "selected");
        }

        private void Cl_placeholder_Up()
        {
             _cl_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Cl_placeholder_Up_Async()
        {
             return  SendEventAsync(_cl_placeholder, "up");
        }

        private void Cl_placeholder_Selected()
        {
             _cl_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Cl_placeholder_Selected_Async()
        {
             return  SendEventAsync(_cl_placeholder, "selected");
        }

        private void Bo_placeholder_Up()
        {
             _bo_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Bo_placeholder_Up_Async()
        {
             return  SendEventAsync(_bo_placeholder, "up");
        }

        private void Bo_placeholder_Selected()
        {
             _bo_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Bo_placeholder_Selected_Async()
        {
             return  SendEventAsync(_bo_placeholder, "selected");
        }

        private void Cr_placeholder_Up()
        {
             _cr_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Cr_placeholder_Up_Async()
        {
             return  SendEventAsync(_cr_placeholder, "up");
        }

        private void Cr_placeholder_Selected()
        {
             _cr_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Cr_placeholder_Selected_Async()
        {
             return  SendEventAsync(_cr_placeholder, "selected");
        }

        /// <summary>
        /// The "do" block. The field _do_placeholder relies on its leading underscore, and the
        /// method names on the capital D, to stay clear of the C# do keyword.
        /// </summary>
        private void Do_placeholder_Up()
        {
             _do_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Do_placeholder_Up_Async()
        {
             return  SendEventAsync(_do_placeholder, "up");
        }

        private void Do_placeholder_Selected()
        {
             _do_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Do_placeholder_Selected_Async()
        {
             return  SendEventAsync(_do_placeholder, "selected");
        }

        private void Cn_placeholder_Up()
        {
             _cn_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Cn_placeholder_Up_Async()
        {
             return  SendEventAsync(_cn_placeholder, "up");
        }

        private void Cn_placeholder_Selected()
        {
             _cn_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Cn_placeholder_Selected_Async()
        {
             return  SendEventAsync(_cn_placeholder, "selected");
        }

        private void Ba_placeholder_Up()
        {
             _ba_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Ba_placeholder_Up_Async()
        {
             return  SendEventAsync(_ba_placeholder, "up");
        }

        private void Ba_placeholder_Selected()
        {
             _ba_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Ba_placeholder_Selected_Async()
        {
             return  SendEventAsync(_ba_placeholder, "selected");
        }

        private void Cz_placeholder_Up()
        {
             _cz_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Cz_placeholder_Up_Async()
        {
             return  SendEventAsync(_cz_placeholder, "up");
        }

        private void Cz_placeholder_Selected()
        {
             _cz_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Cz_placeholder_Selected_Async()
        {
             return  SendEventAsync(_cz_placeholder, "selected");
        }

        private void Au_placeholder_Up()
        {
             _au_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Au_placeholder_Up_Async()
        {
             return  SendEventAsync(_au_placeholder, "up");
        }

        private void Au_placeholder_Selected()
        {
             _au_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Au_placeholder_Selected_Async()
        {
             return  SendEventAsync(_au_placeholder, "selected");
        }

        /// <summary>
        /// For "ec", calling Ec_placeholder_Up and then Ec_placeholder_Selected leaves "selected"
        /// as the last event sent to this button. The marker is not touched by either call.
        /// </summary>
        private void Ec_placeholder_Up()
        {
             _ec_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Ec_placeholder_Up_Async()
        {
             return  SendEventAsync(_ec_placeholder, "up");
        }

        private void Ec_placeholder_Selected()
        {
             _ec_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Ec_placeholder_Selected_Async()
        {
             return  SendEventAsync(_ec_placeholder, "selected");
        }

        private void Fr_placeholder_Up()
        {
             _fr_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Fr_placeholder_Up_Async()
        {
             return  SendEventAsync(_fr_placeholder, "up");
        }

        private void Fr_placeholder_Selected()
        {
             _fr_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Fr_placeholder_Selected_Async()
        {
             return  SendEventAsync(_fr_placeholder, "selected");
        }

        private void Br_placeholder_Up()
        {
             _br_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Br_placeholder_Up_Async()
        {
             return  SendEventAsync(_br_placeholder, "up");
        }

        private void Br_placeholder_Selected()
        {
             _br_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Br_placeholder_Selected_Async()
        {
             return  SendEventAsync(_br_placeholder, "selected");
        }

        /// <summary>
        /// For "dk", all four methods read _dk_placeholder, assigned from "dk_placeholder" under
        /// _flags_container. A click on the same scene button instead goes through the tuple from
        /// GetCountryNodes.
        /// </summary>
        private void Dk_placeholder_Up()
        {
             _dk_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Dk_placeholder_Up_Async()
        {
             return  SendEventAsync(_dk_placeholder, "up");
        }

        private void Dk_placeholder_Selected()
        {
             _dk_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Dk_placeholder_Selected_Async()
        {
             return  SendEventAsync(_dk_placeholder, "selected");
        }

        private void At_placeholder_Up()
        {
             _at_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task At_placeholder_Up_Async()
        {
             return  SendEventAsync(_at_placeholder, "up");
        }

        private void At_placeholder_Selected()
        {
             _at_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task At_placeholder_Selected_Async()
        {
             return  SendEventAsync(_at_placeholder, "selected");
        }

        private void Eg_placeholder_Up()
        {
             _eg_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Eg_placeholder_Up_Async()
        {
             return  SendEventAsync(_eg_placeholder, "up");
        }

        private void Eg_placeholder_Selected()
        {
             _eg_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Eg_placeholder_Selected_Async()
        {
             return  SendEventAsync(_eg_placeholder, "selected");
        }

        /// <summary>
        /// Worked case for "de". A DTO with flag "De" lowercases to "de", GetCountryNodes finds
        /// "de_placeholder" under Content, and a click on that button runs the shared selection
        /// step. These helpers instead read the field assigned from "de_placeholder" under
        /// flags_container.
        /// </summary>
        private void De_placeholder_Up()
        {
             _de_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task De_placeholder_Up_Async()
        {
             return  SendEventAsync(_de_placeholder, "up");
        }

        private void De_placeholder_Selected()
        {
             _de_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task De_placeholder_Selected_Async()
        {
             return  SendEventAsync(_de_placeholder, "selected");
        }

        private void Bd_placeholder_Up()
        {
             _bd_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Bd_placeholder_Up_Async()
        {
             return  SendEventAsync(_bd_placeholder, "up");
        }

        private void Bd_placeholder_Selected()
        {
             _bd_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Bd_placeholder_Selected_Async()
        {
             return  SendEventAsync(_bd_placeholder, "selected");
        }

        /// <summary>
        /// Only state-machine events pass through these helpers. The flag view and the click sound
        /// inside the "fi" holder are not touched by them.
        /// </summary>
        private void Fi_placeholder_Up()
        {
             _fi_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Fi_placeholder_Up_Async()
        {
             return  SendEventAsync(_fi_placeholder, "up");
        }

        private void Fi_placeholder_Selected()
        {
             _fi_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Fi_placeholder_Selected_Async()
        {
             return  SendEventAsync(_fi_placeholder, "selected");
        }

        private void Gr_placeholder_Up()
        {
             _gr_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Gr_placeholder_Up_Async()
        {
             return  SendEventAsync(_gr_placeholder, "up");
        }

        private void Gr_placeholder_Selected()
        {
             _gr_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Gr_placeholder_Selected_Async()
        {
             return  SendEventAsync(_gr_placeholder, "selected");
        }

        private void Hk_placeholder_Up()
        {
             _hk_placeholder.StateMachine.SendEvent("up"); 
        }

        private System.Threading.Tasks.Task Hk_placeholder_Up_Async()
        {
             return  SendEventAsync(_hk_placeholder, "up");
        }

        private void Hk_placeholder_Selected()
        {
             _hk_placeholder.StateMachine.SendEvent("selected"); 
        }

        private System.Threading.Tasks.Task Hk_placeholder_Selected_Async()
        {
             return  SendEventAsync(_hk_placeholder, "selected");
        }

        /// <summary>
        /// The last of the 68 blocks. A new country needs a button field, a holder field, a sound
        /// field, three lookup lines in InitializeComponents and four helpers like these. The scene
        /// also needs a button with that id and a "placeholder" child.
        /// </summary>
        private void Ar_placeholder_Up()
        {
             _ar_placeholder.StateMachine.SendEvent("up"); 
        }

        /// <summary>
        /// Returns the task unchanged. Because this method is not async, an exception thrown by
        /// SendEventAsync before it returns a task surfaces here directly.
        /// </summary>
        private System.Threading.Tasks.Task Ar_placeholder_Up_Async()
        {
             return  SendEventAsync(_ar_placeholder, "up");
        }

        private void Ar_placeholder_Selected()
        {
             _ar_placeholder.StateMachine.SendEvent("selected"); 
        }

        /// <summary>
        /// The final helper. With it, every stored button has the sync and async forms of both
        /// events.
        /// </summary>
        private System.Threading.Tasks.Task Ar_placeholder_Selected_Async()
        {
             return  SendEventAsync(_ar_placeholder, "selected");
        }
        /// <summary>
        /// Lookups run in dependency order: container first, then buttons inside it, then each
        /// button's "placeholder" child, then the sound inside that child. Moving a group earlier
        /// would read fields that are still null. The base initialization runs last, after every
        /// field is set.
        /// </summary>
        protected override void InitializeComponents()
        {
            // Every country button is searched for under this container, so the scene must nest
            // them there.
            _flags_container = _rootNode.FindById<ControlNode>("flags_container");
                    // Each lookup passes the literal scene id, the same text CountryButtonId
                    // builds at runtime. For example, GetCountryNodes("ru") builds
                    // "ru_placeholder", which matches this string.
                    _ru_placeholder = _flags_container.FindById<ButtonNode>("ru_placeholder");
                    _sa_placeholder = _flags_container.FindById<ButtonNode>("sa_placeholder");
                    _sk_placeholder = _flags_container.FindById<ButtonNode>("sk_placeholder");
                    _sb_placeholder = _flags_container.FindById<ButtonNode>("sb_placeholder");
                    _si_placeholder = _flags_container.FindById<ButtonNode>("si_placeholder");
                    _es_placeholder = _flags_container.FindById<ButtonNode>("es_placeholder");
                    _sg_placeholder = _flags_container.FindById<ButtonNode>("sg_placeholder");
                    _za_placeholder = _flags_container.FindById<ButtonNode>("za_placeholder");
                    _lk_placeholder = _flags_container.FindById<ButtonNode>("lk_placeholder");
                    _tw_placeholder = _flags_container.FindById<ButtonNode>("tw_placeholder");
                    _kr_placeholder = _flags_container.FindById<ButtonNode>("kr_placeholder");
                    _se_placeholder = _flags_container.FindById<ButtonNode>("se_placeholder");
                    _th_placeholder = _flags_container.FindById<ButtonNode>("th_placeholder");
                    _ua_placeholder = _flags_container.FindById<ButtonNode>("ua_placeholder");
                    _ch_placeholder = _flags_container.FindById<ButtonNode>("ch_placeholder");
                    _tt_placeholder = _flags_container.FindById<ButtonNode>("tt_placeholder");
                    // The button ids are written out in full here, not built from CountryButtonId.
                    // A change to that format string would have to be repeated in these 68
                    // strings.
                    _uk_placeholder = _flags_container.FindById<ButtonNode>("uk_placeholder");
                    _tr_placeholder = _flags_container.FindById<ButtonNode>("tr_placeholder");
                    _us_placeholder = _flags_container.FindById<ButtonNode>("us_placeholder");
                    _ve_placeholder = _flags_container.FindById<ButtonNode>("ve_placeholder");
                    _mo_placeholder = _flags_container.FindById<ButtonNode>("mo_placeholder");
                    _nl_placeholder = _flags_container.FindById<ButtonNode>("nl_placeholder");
                    _no_placeholder = _flags_container.FindById<ButtonNode>("no_placeholder");
                    _nz_placeholder = _flags_container.FindById<ButtonNode>("nz_placeholder");
                    _pk_placeholder = _flags_container.FindById<ButtonNode>("pk_placeholder");
                    _ph_placeholder = _flags_container.FindById<ButtonNode>("ph_placeholder");
                    _ng_placeholder = _flags_container.FindById<ButtonNode>("ng_placeholder");
                    _pa_placeholder = _flags_container.FindById<ButtonNode>("pa_placeholder");
                    _pl_placeholder = _flags_container.FindById<ButtonNode>("pl_placeholder");
                    _pe_placeholder = _flags_container.FindById<ButtonNode>("pe_placeholder");
                    _pt_placeholder = _flags_container.FindById<ButtonNode>("pt_placeholder");
                    _pr_placeholder = _flags_container.FindById<ButtonNode>("pr_placeholder");
                    _ke_placeholder = _flags_container.FindById<ButtonNode>("ke_placeholder");
                    _lb_placeholder = _flags_container.FindById<ButtonNode>("lb_placeholder");
                    _my_placeholder = _flags_container.FindById<ButtonNode>("my_placeholder");
                    _mx_placeholder = _flags_container.FindById<ButtonNode>("mx_placeholder");
                    _il_placeholder = _flags_container.FindById<ButtonNode>("il_placeholder");
                    _it_placeholder = _flags_container.FindById<ButtonNode>("it_placeholder");
                    _jp_placeholder = _flags_container.FindById<ButtonNode>("jp_placeholder");
                    _jo_placeholder = _flags_container.FindById<ButtonNode>("jo_placeholder");
                    // Order within this group does not matter, since each button lookup depends
                    // only on _flags_container; only the order between groups does.
                    _is_placeholder = _flags_container.FindById<ButtonNode>("is_placeholder");
                    _in_placeholder = _flags_container.FindById<ButtonNode>("in_placeholder");
                    _id_placeholder = _flags_container.FindById<ButtonNode>("id_placeholder");
                    _ie_placeholder = _flags_container.FindById<ButtonNode>("ie_placeholder");
                    _bg_placeholder = _flags_container.FindById<ButtonNode>("bg_placeholder");
                    _ca_placeholder = _flags_container.FindById<ButtonNode>("ca_placeholder");
                    _be_placeholder = _flags_container.FindById<ButtonNode>("be_placeholder");
                    _co_placeholder = _flags_container.FindById<ButtonNode>("co_placeholder");
                    _cl_placeholder = _flags_container.FindById<ButtonNode>("cl_placeholder");
                    _bo_placeholder = _flags_container.FindById<ButtonNode>("bo_placeholder");
                    _cr_placeholder = _flags_container.FindById<ButtonNode>("cr_placeholder");
                    _do_placeholder = _flags_container.FindById<ButtonNode>("do_placeholder");
                    _cn_placeholder = _flags_container.FindById<ButtonNode>("cn_placeholder");
                    _ba_placeholder = _flags_container.FindById<ButtonNode>("ba_placeholder");
                    _cz_placeholder = _flags_container.FindById<ButtonNode>("cz_placeholder");
                    _au_placeholder = _flags_container.FindById<ButtonNode>("au_placeholder");
                    _ec_placeholder = _flags_container.FindById<ButtonNode>("ec_placeholder");
                    _fr_placeholder = _flags_container.FindById<ButtonNode>("fr_placeholder");
                    _br_placeholder = _flags_container.FindById<ButtonNode>("br_placeholder");
                    _dk_placeholder = _flags_container.FindById<ButtonNode>("dk_placeholder");
                    _at_placeholder = _flags_container.FindById<ButtonNode>("at_placeholder");
                    _eg_placeholder = _flags_container.FindById<ButtonNode>("eg_placeholder");
                    _de_placeholder = _flags_container.FindById<ButtonNode>("de_placeholder");
                    _bd_placeholder = _flags_container.FindById<ButtonNode>("bd_placeholder");
                    _fi_placeholder = _flags_container.FindById<ButtonNode>("fi_placeholder");
                    _gr_placeholder = _flags_container.FindById<ButtonNode>("gr_placeholder");
                    _hk_placeholder = _flags_container.FindById<ButtonNode>("hk_placeholder");
                    // The last button. All 68 buttons are assigned before any holder, because each
                    // holder lookup below starts from its own button field.
                    _ar_placeholder = _flags_container.FindById<ButtonNode>("ar_placeholder");
                    // Each button must contain a ColorCorrectionNode named "placeholder". This is
                    // the same id that CountryPlaceholderId uses for runtime lookups.
                    _ru_placeholder_placeholder = _ru_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    // The "sa" holder is searched from _sa_placeholder rather than from the
                    // container, because every button has a child with the same id "placeholder".
                    _sa_placeholder_placeholder = _sa_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _sk_placeholder_placeholder = _sk_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _sb_placeholder_placeholder = _sb_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _si_placeholder_placeholder = _si_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _es_placeholder_placeholder = _es_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _sg_placeholder_placeholder = _sg_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _za_placeholder_placeholder = _za_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _lk_placeholder_placeholder = _lk_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _tw_placeholder_placeholder = _tw_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _kr_placeholder_placeholder = _kr_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _se_placeholder_placeholder = _se_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _th_placeholder_placeholder = _th_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _ua_placeholder_placeholder = _ua_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _ch_placeholder_placeholder = _ch_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _tt_placeholder_placeholder = _tt_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _uk_placeholder_placeholder = _uk_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _tr_placeholder_placeholder = _tr_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _us_placeholder_placeholder = _us_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _ve_placeholder_placeholder = _ve_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _mo_placeholder_placeholder = _mo_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _nl_placeholder_placeholder = _nl_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _no_placeholder_placeholder = _no_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _nz_placeholder_placeholder = _nz_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _pk_placeholder_placeholder = _pk_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _ph_placeholder_placeholder = _ph_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _ng_placeholder_placeholder = _ng_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _pa_placeholder_placeholder = _pa_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _pl_placeholder_placeholder = _pl_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _pe_placeholder_placeholder = _pe_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _pt_placeholder_placeholder = _pt_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _pr_placeholder_placeholder = _pr_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    // The holder literal "placeholder" repeats the text of CountryPlaceholderId
                    // instead of using the constant. Renaming that child in the scene means
                    // editing both the constant and these lines.
                    _ke_placeholder_placeholder = _ke_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _lb_placeholder_placeholder = _lb_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _my_placeholder_placeholder = _my_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _mx_placeholder_placeholder = _mx_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _il_placeholder_placeholder = _il_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _it_placeholder_placeholder = _it_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _jp_placeholder_placeholder = _jp_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _jo_placeholder_placeholder = _jo_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _is_placeholder_placeholder = _is_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _in_placeholder_placeholder = _in_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _id_placeholder_placeholder = _id_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _ie_placeholder_placeholder = _ie_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _bg_placeholder_placeholder = _bg_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _ca_placeholder_placeholder = _ca_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _be_placeholder_placeholder = _be_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _co_placeholder_placeholder = _co_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _cl_placeholder_placeholder = _cl_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _bo_placeholder_placeholder = _bo_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _cr_placeholder_placeholder = _cr_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _do_placeholder_placeholder = _do_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _cn_placeholder_placeholder = _cn_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _ba_placeholder_placeholder = _ba_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _cz_placeholder_placeholder = _cz_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _au_placeholder_placeholder = _au_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _ec_placeholder_placeholder = _ec_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _fr_placeholder_placeholder = _fr_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _br_placeholder_placeholder = _br_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _dk_placeholder_placeholder = _dk_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _at_placeholder_placeholder = _at_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _eg_placeholder_placeholder = _eg_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _de_placeholder_placeholder = _de_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _bd_placeholder_placeholder = _bd_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _fi_placeholder_placeholder = _fi_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _gr_placeholder_placeholder = _gr_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    _hk_placeholder_placeholder = _hk_placeholder.FindById<ColorCorrectionNode>("placeholder");
                    // The last holder. The sound group below starts only after every holder is
                    // set, since each sound is looked up from its holder field.
                    _ar_placeholder_placeholder = _ar_placeholder.FindById<ColorCorrectionNode>("placeholder");
            // The click sound of each country sits inside its flag holder, so it is resolved only
            // after the holders above.
            _ru_placeholder_placeholder_mc_sfxButtonSound = _ru_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            // The "sa" sound, searched from the "sa" holder with the id "mc_sfxButtonSound", which
            // is the same for every country. Starting from the holder field gives each lookup its
            // own scope.
            _sa_placeholder_placeholder_mc_sfxButtonSound = _sa_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _sk_placeholder_placeholder_mc_sfxButtonSound = _sk_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _sb_placeholder_placeholder_mc_sfxButtonSound = _sb_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _si_placeholder_placeholder_mc_sfxButtonSound = _si_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _es_placeholder_placeholder_mc_sfxButtonSound = _es_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _sg_placeholder_placeholder_mc_sfxButtonSound = _sg_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _za_placeholder_placeholder_mc_sfxButtonSound = _za_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _lk_placeholder_placeholder_mc_sfxButtonSound = _lk_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _tw_placeholder_placeholder_mc_sfxButtonSound = _tw_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _kr_placeholder_placeholder_mc_sfxButtonSound = _kr_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _se_placeholder_placeholder_mc_sfxButtonSound = _se_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _th_placeholder_placeholder_mc_sfxButtonSound = _th_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _ua_placeholder_placeholder_mc_sfxButtonSound = _ua_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _ch_placeholder_placeholder_mc_sfxButtonSound = _ch_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _tt_placeholder_placeholder_mc_sfxButtonSound = _tt_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _uk_placeholder_placeholder_mc_sfxButtonSound = _uk_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _tr_placeholder_placeholder_mc_sfxButtonSound = _tr_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _us_placeholder_placeholder_mc_sfxButtonSound = _us_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _ve_placeholder_placeholder_mc_sfxButtonSound = _ve_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _mo_placeholder_placeholder_mc_sfxButtonSound = _mo_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _nl_placeholder_placeholder_mc_sfxButtonSound = _nl_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _no_placeholder_placeholder_mc_sfxButtonSound = _no_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _nz_placeholder_placeholder_mc_sfxButtonSound = _nz_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _pk_placeholder_placeholder_mc_sfxButtonSound = _pk_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _ph_placeholder_placeholder_mc_sfxButtonSound = _ph_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _ng_placeholder_placeholder_mc_sfxButtonSound = _ng_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _pa_placeholder_placeholder_mc_sfxButtonSound = _pa_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _pl_placeholder_placeholder_mc_sfxButtonSound = _pl_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _pe_placeholder_placeholder_mc_sfxButtonSound = _pe_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _pt_placeholder_placeholder_mc_sfxButtonSound = _pt_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _pr_placeholder_placeholder_mc_sfxButtonSound = _pr_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            // The same pattern for "ke": take the holder field, call FindById with the shared
            // sound id, and store the result in the field whose name joins all three ids.
            _ke_placeholder_placeholder_mc_sfxButtonSound = _ke_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _lb_placeholder_placeholder_mc_sfxButtonSound = _lb_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _my_placeholder_placeholder_mc_sfxButtonSound = _my_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _mx_placeholder_placeholder_mc_sfxButtonSound = _mx_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _il_placeholder_placeholder_mc_sfxButtonSound = _il_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _it_placeholder_placeholder_mc_sfxButtonSound = _it_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _jp_placeholder_placeholder_mc_sfxButtonSound = _jp_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _jo_placeholder_placeholder_mc_sfxButtonSound = _jo_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _is_placeholder_placeholder_mc_sfxButtonSound = _is_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _in_placeholder_placeholder_mc_sfxButtonSound = _in_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _id_placeholder_placeholder_mc_sfxButtonSound = _id_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _ie_placeholder_placeholder_mc_sfxButtonSound = _ie_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _bg_placeholder_placeholder_mc_sfxButtonSound = _bg_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _ca_placeholder_placeholder_mc_sfxButtonSound = _ca_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _be_placeholder_placeholder_mc_sfxButtonSound = _be_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _co_placeholder_placeholder_mc_sfxButtonSound = _co_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _cl_placeholder_placeholder_mc_sfxButtonSound = _cl_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _bo_placeholder_placeholder_mc_sfxButtonSound = _bo_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _cr_placeholder_placeholder_mc_sfxButtonSound = _cr_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _do_placeholder_placeholder_mc_sfxButtonSound = _do_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _cn_placeholder_placeholder_mc_sfxButtonSound = _cn_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _ba_placeholder_placeholder_mc_sfxButtonSound = _ba_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _cz_placeholder_placeholder_mc_sfxButtonSound = _cz_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _au_placeholder_placeholder_mc_sfxButtonSound = _au_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _ec_placeholder_placeholder_mc_sfxButtonSound = _ec_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _fr_placeholder_placeholder_mc_sfxButtonSound = _fr_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _br_placeholder_placeholder_mc_sfxButtonSound = _br_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _dk_placeholder_placeholder_mc_sfxButtonSound = _dk_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _at_placeholder_placeholder_mc_sfxButtonSound = _at_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _eg_placeholder_placeholder_mc_sfxButtonSound = _eg_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _de_placeholder_placeholder_mc_sfxButtonSound = _de_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _bd_placeholder_placeholder_mc_sfxButtonSound = _bd_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _fi_placeholder_placeholder_mc_sfxButtonSound = _fi_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _gr_placeholder_placeholder_mc_sfxButtonSound = _gr_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            _hk_placeholder_placeholder_mc_sfxButtonSound = _hk_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            // The last sound lookup. After it, every field declared for the 68 countries has been
            // assigned exactly once.
            _ar_placeholder_placeholder_mc_sfxButtonSound = _ar_placeholder_placeholder.FindById<SoundNode>("mc_sfxButtonSound");
            // InitializeComponents assigns fields but never touches _selectedCountryNodes or
            // _selectedView. No country is shown as selected until a click or a SetSelectedCountry
            // call.
            base.InitializeComponents();
        }
    }
}
