/*
 * Shows a WinForms panel where a designer chooses, for each animation type, which AnimationFlag
 * the simulation engine uses, and sets shared test values: a boolean, an integer from 0 to 100 and
 * a string. A dictionary ties each AnimationType to the radio group that shows it. Each group's
 * change handler passes the chosen flag to the IAnimationData object taken in EnterSimulation and
 * then raises AnimationValueChanged. Nothing reaches the engine until EnterSimulation has run. On
 * the first entry it resets flags and values and restores saved ones from an XML file under
 * Frame.SettingsPath, and ExitSimulation writes that file before dropping the engine reference.
 * Each time the host parent becomes visible again, the current values are pushed to the items.
 */
using GALVONIX.DynamicEngine;
using GALVONIX.Designer.Common.Component;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using GALVONIX.PictureDesign.BusinessObjects.PictureElement;
using GALVONIX.Ressources;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Resources = GALVONIX.DesignerView.Properties.Resources;

namespace GALVONIX.DesignerView.PluginForm.ToolSimControl
{
    using Resources = GALVONIX.DesignerView.Properties.Resources;
    /// <summary>
    /// Holds at most one engine animation object at a time, and every handler does nothing to the
    /// engine while that reference is null.
    /// </summary>
    public class DesignerSimControl : UserControl
    {
        /// <summary>
        /// Appended to Frame.SettingsPath. LoadSettings reads this file and SaveSettings writes it.
        /// </summary>
        private const string c_DesignerSimControlXMLFile = "\\GlobalAnimationSettings.xml";
        /// <summary>
        /// Set by EnterSimulation and cleared by ExitSimulation. Null means no simulation is
        /// active.
        /// </summary>
        private IAnimationData _animation;

        /// <summary>
        /// Becomes true on the first EnterSimulation and is never reset, so settings are loaded at
        /// most once per control instance.
        /// </summary>
        private bool _init;

        /// <summary>
        /// Used to give controls their default images and to push loaded flags into the controls.
        /// Several keys can point to the same control, so the values are not unique.
        /// </summary>
        private readonly Dictionary<AnimationType, IRadioButtonGroup> _AnimationTypToControlMap =
            new Dictionary<AnimationType, IRadioButtonGroup>();

        /// <summary>
        /// The parent whose VisibleChanged event is currently subscribed. It is kept so the handler
        /// can be detached when the control moves to another parent.
        /// </summary>
        private Control parent;

        /// <summary>
        /// Owns designer-created components such as the tooltip, and is disposed in Dispose.
        /// </summary>
        private IContainer components;
        private UltraPanel scrollPanel;
        private UltraGroupBox rotationGroupBox;
        private UltraGroupBox moveGroupBox;
        private UltraGroupBox colorGroupBox;
        private UltraGroupBox numericGroupBox;
        private UltraGroupBox scaleGroupBox;
        private UltraGroupBox visibleGroupBox;
        /// <summary>
        /// Track bar whose range is set to 0 to 100 in InitializeComponent. Its integer value
        /// becomes NumValue.
        /// </summary>
        private TrackBarWithText numericValue;
        private UltraTextEditor textValue;
        private UltraGroupBox SymbolChangeGroupBox;
        private UltraGroupBox colorSwellGroupBox;
        private UltraGroupBox blinkGroupBox;
        private UltraGroupBox ultraGroupBox6;
        /// <summary>
        /// Check box whose state becomes BoolValue. Its caption is rewritten to 1 or 0 on every
        /// change.
        /// </summary>
        private CheckBox logValueBtn;
        private ThreeRadioButtonGroup colorSwellValue;
        private ThreeRadioButtonGroup visibleValue;
        private ThreeRadioButtonGroup scaleValue;
        private ThreeRadioButtonGroup blinkValue;
        private ThreeRadioButtonGroup moveValue;
        private ThreeRadioButtonGroup colorChangeValue;
        private ThreeRadioButtonGroup rotationValue;
        private ThreeRadioButtonGroup symbolChangeValue;
        private UltraGroupBox fncBitmapGroupBox;
        private ThreeRadioButtonGroup fncBitmapValue;
        private UltraGroupBox buttonStateGroupBox;
        /// <summary>
        /// The only four-option group. Its tags are Disabled, Pressed, Inactive and Active, in that
        /// order.
        /// </summary>
        private FourRadioButtonGroup buttonStateValue;
        private ToolTip toolTip1;
        private UltraGroupBox inputGroupBox;
        private ThreeRadioButtonGroup inputValue;
        private UltraGroupBox btnStateConGroupBox;
        private ThreeRadioButtonGroup btnStateConValue;
        private UltraGroupBox sizeGroupBox;
        private ThreeRadioButtonGroup sizeValue;

        public DesignerSimControl()
        {
            InitializeComponent();
            InitMap();
            // Replaces the Name assigned in InitializeComponent with a resource string.
            Name = Resources.Control_Animation;
            // Gives every mapped control the min, dynamic and max images; the lines below then
            // replace them for on/off and button-state groups.
            foreach (IRadioButtonGroup moveValue in _AnimationTypToControlMap.Values)
            {
                // Controls mapped under two types are visited twice and get the same images both
                // times.
                SetupDefaultImagesToControl(moveValue);
            }

            // For groups with an on/off meaning, the first and third images are replaced by off/on
            // images. The second keeps the dynamic image set by the loop above.
            visibleGroupBox.HeaderAppearance.Image = Bitmaps.DynamicVisibility;
            visibleValue.FirstRadioButtonImage = Bitmaps.AnimationValueOff;
            visibleValue.ThirdRadioButtonImage = Bitmaps.AnimationValueOn;

            moveGroupBox.HeaderAppearance.Image = Bitmaps.DynamicPosition;
            scaleGroupBox.HeaderAppearance.Image = Bitmaps.DynamicSize;
            sizeGroupBox.HeaderAppearance.Image = Bitmaps.DynamicSize;
            rotationGroupBox.HeaderAppearance.Image = Bitmaps.DynamicRotation;
            colorGroupBox.HeaderAppearance.Image = Bitmaps.DynamicColor;
            SymbolChangeGroupBox.HeaderAppearance.Image = Bitmaps.DynamicSymbol;
            colorSwellGroupBox.HeaderAppearance.Image = Bitmaps.PdSwell;
            blinkGroupBox.HeaderAppearance.Image = Bitmaps.DynamicBlinc;
            blinkValue.FirstRadioButtonImage = Bitmaps.AnimationValueOff;
            blinkValue.ThirdRadioButtonImage = Bitmaps.AnimationValueOn;
            fncBitmapGroupBox.HeaderAppearance.Image = Bitmaps.DynamicFncIco;
            fncBitmapValue.FirstRadioButtonImage = Bitmaps.AnimationValueOff;
            fncBitmapValue.ThirdRadioButtonImage = Bitmaps.AnimationValueOn;

            // All four images are replaced here, because these options are button states rather
            // than min, dynamic and max.
            buttonStateGroupBox.HeaderAppearance.Image = Bitmaps.PdDynamicButton;
            buttonStateValue.FirstRadioButtonImage = Bitmaps.Button_normal;
            buttonStateValue.SecondRadioButtonImage = Bitmaps.Button_pressed;
            buttonStateValue.ThirdRadioButtonImage = Bitmaps.Button_disabled;
            buttonStateValue.FourthRadioButtonImage = Bitmaps.Button_aktiv;

            inputGroupBox.HeaderAppearance.Image = Bitmaps.PdInput;
            inputValue.FirstRadioButtonImage = Bitmaps.AnimationValueOff;
            inputValue.ThirdRadioButtonImage = Bitmaps.AnimationValueOn;

            btnStateConGroupBox.HeaderAppearance.Image = Bitmaps.Button_aktiv;
            btnStateConValue.FirstRadioButtonImage = Bitmaps.AnimationValueOff;
            btnStateConValue.ThirdRadioButtonImage = Bitmaps.AnimationValueOn;
        }

        /// <summary>
        /// Sets images only on the first three buttons. A fourth button, if any, is left untouched.
        /// </summary>
        private void SetupDefaultImagesToControl(IRadioButtonGroup moveValue)
        {
            moveValue.FirstRadioButtonImage = Bitmaps.AnimationValueMin;
            moveValue.SecondRadioButtonImage = Bitmaps.Dynamic;
            moveValue.ThirdRadioButtonImage = Bitmaps.AnimationValueMax;
        }

        /// <summary>
        /// Must run after InitializeComponent, because the map stores the control instances it
        /// creates.
        /// </summary>
        private void InitMap()
        {
            // Dictionary.Add throws on a repeated key, so each AnimationType may appear only once
            // in this list, while one control may appear under several keys.
            _AnimationTypToControlMap.Add(AnimationType.Show, visibleValue);
            _AnimationTypToControlMap.Add(AnimationType.Zoom, scaleValue);
            _AnimationTypToControlMap.Add(AnimationType.Size, sizeValue);
            _AnimationTypToControlMap.Add(AnimationType.Move, moveValue);
            _AnimationTypToControlMap.Add(AnimationType.Rotate, rotationValue);
            _AnimationTypToControlMap.Add(AnimationType.FillColor, colorChangeValue);
            // FillColor and LineColor share one control, so the colour handler sets both types
            // together.
            _AnimationTypToControlMap.Add(AnimationType.LineColor, colorChangeValue);
            _AnimationTypToControlMap.Add(AnimationType.ColorSwell, colorSwellValue);
            _AnimationTypToControlMap.Add(AnimationType.Blink, blinkValue);
            _AnimationTypToControlMap.Add(AnimationType.Sign, symbolChangeValue);
            _AnimationTypToControlMap.Add(AnimationType.ActiveFNC, fncBitmapValue);
            // ActiveFNC and InactiveFNC share one control; the handler sets both to the same flag.
            _AnimationTypToControlMap.Add(AnimationType.InactiveFNC, fncBitmapValue);
            _AnimationTypToControlMap.Add(AnimationType.ButtonSate, buttonStateValue);
            _AnimationTypToControlMap.Add(AnimationType.InputValue, inputValue);
            _AnimationTypToControlMap.Add(AnimationType.ButtonStateConnectVisible, btnStateConValue);
            // Sign and SystemObjectSign share one control, but its handler sets only Sign.
            _AnimationTypToControlMap.Add(AnimationType.SystemObjectSign, symbolChangeValue);
        }

        /// <summary>
        /// Raised after each change that reaches the engine and after UpdateAnimationValues. It is
        /// never raised while no simulation is active.
        /// </summary>
        public event EventHandler AnimationValueChanged;

        /// <summary>
        /// The simulation is dereferenced at once, so a null argument throws before any state
        /// changes.
        /// </summary>
        public void EnterSimulation(ISimulation simulation)
        {
            // Refreshed on every entry because ExitSimulation clears it; every handler checks for
            // null and does nothing outside a simulation.
            _animation = simulation.GetCommonSimulation();

            // Settings are loaded and applied only on the first entry; later sessions keep
            // whatever the panel and the new animation object hold.
            if (!_init)
            {
                // Set before loading, so if a later step throws, later entries still skip the
                // load.
                _init = true;
                GlobalAnimationSettings settings = LoadSettings();
                // Flags are restored before values. Both steps run with _animation already set, so
                // they write straight into the new engine object.
                InitAllAnimationFlags(settings);
                InitAllValues(settings);
            }
        }

        /// <summary>
        /// A second call in a row saves nothing, because SaveSettings finds _animation null after
        /// the first.
        /// </summary>
        public void ExitSimulation()
        {
            // Saving needs _animation, so it must come before the reference is cleared.
            SaveSettings();
            _animation = null;
        }

        private void OnAnimationValueChanged()
        {
            if (AnimationValueChanged != null)
            {
                AnimationValueChanged(this, EventArgs.Empty);
            }
        }

        private void SaveSettings()
        {
            // Nothing is saved if the simulation was never entered or has already been left.
            if (_animation == null)
            {
                return;
            }

            // The path joins with a leading backslash in the constant, so SettingsPath must not
            // end in one.
            string fileName = Frame.SettingsPath + c_DesignerSimControlXMLFile;
            // The settings object is built from the engine object, not from the controls.
            var s = new GlobalAnimationSettings(_animation);
            // Any exception, such as a missing folder or denied access, is swallowed, so saving
            // never interrupts leaving the simulation.
            try
            {
                var x = new XmlSerializer(s.GetType());
                // A StreamWriter opened with only a path creates the file or overwrites an
                // existing one.
                var writer = new StreamWriter(fileName);
                x.Serialize(writer, s);
                writer.Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns null when the file is missing or cannot be read or parsed; callers then keep the
        /// defaults.
        /// </summary>
        private GlobalAnimationSettings LoadSettings()
        {
            // Uses the same path as SaveSettings, so a file written on exit is read on the next
            // first entry of a new instance.
            string fileName = Frame.SettingsPath + c_DesignerSimControlXMLFile;
            GlobalAnimationSettings settings = null;
            try
            {
                var f = new FileInfo(fileName);
                // A missing file is not treated as an error; settings simply stays null.
                if (f.Exists)
                {
                    var x = new XmlSerializer(typeof (GlobalAnimationSettings));
                    var reader = new StreamReader(fileName);
                    // The cast matches the type the serializer was built for. A malformed file
                    // throws here and ends up returning null.
                    settings = (GlobalAnimationSettings) x.Deserialize(reader);
                    reader.Close();
                }
            }
            catch
            {
            }
            return settings;
        }

        /// <summary>
        /// Runs after InitAllAnimationFlags on the first entry only.
        /// </summary>
        private void InitAllValues(GlobalAnimationSettings settings)
        {
            // Engine values are reset before the controls are restored; setting the controls
            // afterwards raises their change handlers, which push the saved values into the
            // engine.
            _animation.BoolValue = false;
            _animation.NumValue = 0;
            // Takes the editor text as it stands before the saved text is restored below.
            _animation.StringValue = textValue.Text;
            // The user level is reset to 0 and is neither saved nor restored here.
            _animation.CurrentUserLevel = 0;

            // With no saved settings, the three editors keep whatever state they already have.
            if (settings != null)
            {
                // CheckBox raises CheckedChanged only when the state actually changes. If the
                // saved value is already shown, BoolValue stays at the false set above.
                logValueBtn.Checked = settings.BoolValue;
                // The cast truncates a fractional saved value, for example 42.7 becomes 42.
                numericValue.Value = (int) settings.NumValue;
                textValue.Text = settings.StringValue;
            }
        }

        /// <summary>
        /// Resets each listed type to a default flag, then applies saved type and flag pairs,
        /// updating the matching control where one exists.
        /// </summary>
        private void InitAllAnimationFlags(GlobalAnimationSettings settings)
        {
            // Normal is the default for the min, dynamic and max style types. The on/off and
            // button types get their own flags below.
            const AnimationFlag defaultFlag = AnimationFlag.Normal;

            // Every type gets a flag before saved values are applied, so types missing from the
            // file still have a defined state.
            _animation.SetAnimate(AnimationType.Show, AnimationFlag.IdentOne);
            _animation.SetAnimate(AnimationType.Zoom, defaultFlag);
            _animation.SetAnimate(AnimationType.Size, defaultFlag);
            _animation.SetAnimate(AnimationType.Move, defaultFlag);
            _animation.SetAnimate(AnimationType.Rotate, defaultFlag);
            _animation.SetAnimate(AnimationType.FillColor, defaultFlag);
            _animation.SetAnimate(AnimationType.LineColor, defaultFlag);
            _animation.SetAnimate(AnimationType.ColorSwell, defaultFlag);
            _animation.SetAnimate(AnimationType.Blink, AnimationFlag.Blink);
            _animation.SetAnimate(AnimationType.Sign, defaultFlag);
            // Text has no entry in the control map, so it is set here but never shown or changed
            // by the panel.
            _animation.SetAnimate(AnimationType.Text, AnimationFlag.User);
            _animation.SetAnimate(AnimationType.ActiveFNC, defaultFlag);
            _animation.SetAnimate(AnimationType.InactiveFNC, defaultFlag);
            // Disabled is the first option of the four-button group.
            _animation.SetAnimate(AnimationType.ButtonSate, AnimationFlag.Disabled);
            _animation.SetAnimate(AnimationType.InputValue, AnimationFlag.IdentOne);
            _animation.SetAnimate(AnimationType.ButtonStateConnectVisible, AnimationFlag.Blink);
            if (settings != null)
            {
                // Saved flags override the defaults above one by one; types absent from the file
                // keep their default.
                foreach (AnimationTypeValue val in settings.AnimationTypeValues)
                {
                    // If the file lists a type more than once, the last entry wins, because each
                    // SetAnimate overwrites the one before it.
                    _animation.SetAnimate(val.Type, val.Flag);
                    // A saved type with no panel control (CounterFillCW, Pan, ...) is set in the engine only.
                    if (_AnimationTypToControlMap.TryGetValue(val.Type, out IRadioButtonGroup control))
                        control.Value = val.Flag;
                }
            }
        }

        private void logValueBtn_CheckedValueChanged(object sender, EventArgs e)
        {
            // The label shows the value as "1" or "0"; this runs even outside a simulation.
            logValueBtn.Text = logValueBtn.Checked ? "1" : "0";
            if (_animation != null)
            {
                _animation.BoolValue = logValueBtn.Checked;
                OnAnimationValueChanged();
            }
        }

        /// <summary>
        /// The track bar limits the value, so NumValue set from here always lies between 0 and 100.
        /// </summary>
        private void numericValue_ValueChanged(object sender, EventArgs e)
        {
            int newValue = numericValue.Value;
            if (_animation != null)
            {
                _animation.NumValue = newValue;
                OnAnimationValueChanged();
            }
        }

        private void visibleValue_ValueChanged(object sender, EventArgs e)
        {
            SetAnimationTypeFlag(visibleValue.Value, AnimationType.Show);
        }

        private void fncBitmapValue_ValueChanged(object sender, EventArgs e)
        {
            // Both types receive the same flag, and SetAnimationTypeFlag raises
            // AnimationValueChanged each time, so subscribers are notified twice per change.
            SetAnimationTypeFlag(fncBitmapValue.Value, AnimationType.ActiveFNC);
            SetAnimationTypeFlag(fncBitmapValue.Value, AnimationType.InactiveFNC);
        }

        private void scaleValue_ValueChanged(object sender, EventArgs e)
        {
            SetAnimationTypeFlag(scaleValue.Value, AnimationType.Zoom);
        }

        private void sizeValue_ValueChanged(object sender, EventArgs e)
        {
            SetAnimationTypeFlag(sizeValue.Value, AnimationType.Size);
        }

        private void moveValue_ValueChanged(object sender, EventArgs e)
        {
            SetAnimationTypeFlag(moveValue.Value, AnimationType.Move);
        }

        private void rotationValue_ValueChanged(object sender, EventArgs e)
        {
            SetAnimationTypeFlag(rotationValue.Value, AnimationType.Rotate);
        }


        private void colorChangeValue_ValueChanged(object sender, EventArgs e)
        {
            // Like the function-bitmap handler, this sets two types and notifies subscribers twice
            // per change.
            SetAnimationTypeFlag(colorChangeValue.Value, AnimationType.FillColor);
            SetAnimationTypeFlag(colorChangeValue.Value, AnimationType.LineColor);
        }

        /// <summary>
        /// Every radio-group handler goes through here, so changes outside a simulation only move
        /// the control.
        /// </summary>
        private void SetAnimationTypeFlag(AnimationFlag flag, AnimationType type)
        {
            if (_animation != null)
            {
                _animation.SetAnimate(type, flag);
                OnAnimationValueChanged();
            }
        }

        /// <summary>
        /// Copies the whole editor text on each change. Outside a simulation the text only stays in
        /// the editor.
        /// </summary>
        private void textValue_ValueChanged(object sender, EventArgs e)
        {
            if (_animation != null)
            {
                _animation.StringValue = textValue.Text;
                OnAnimationValueChanged();
            }
        }

        private void blinkValue_ValueChanged(object sender, EventArgs e)
        {
            SetAnimationTypeFlag(blinkValue.Value, AnimationType.Blink);
        }

        /// <summary>
        /// Also subscribed to the group's Load event in InitializeComponent, so it runs when that
        /// control loads. Before EnterSimulation, this does nothing.
        /// </summary>
        private void SymbolChangeValue_ValueChanged(object sender, EventArgs e)
        {
            SetAnimationTypeFlag(symbolChangeValue.Value, AnimationType.Sign);
        }

        private void colorSwellValue_ValueChanged(object sender, EventArgs e)
        {
            SetAnimationTypeFlag(colorSwellValue.Value, AnimationType.ColorSwell);
        }

        private void buttonStateValue_ValueChanged(object sender, EventArgs e)
        {
            // The flag is one of Disabled, Pressed, Inactive or Active, taken from the four button
            // tags.
            SetAnimationTypeFlag(buttonStateValue.Value, AnimationType.ButtonSate);
        }

        private void inputValue_ValueChanged(object sender, EventArgs e)
        {
            SetAnimationTypeFlag(inputValue.Value, AnimationType.InputValue);
        }


        private void btnStateConValue_ValueChanged(object sender, EventArgs e)
        {
            SetAnimationTypeFlag(btnStateConValue.Value, AnimationType.ButtonStateConnectVisible);
        }

        /// <summary>
        /// Moves the VisibleChanged subscription to the new parent so an old parent no longer calls
        /// back.
        /// </summary>
        private void DesignerSimControl_ParentChanged(object sender, EventArgs e)
        {
            if (parent != null)
            {
                parent.VisibleChanged -= parent_VisibleChanged;
            }
            parent = Parent;
            if (parent != null)
            {
                parent.VisibleChanged += parent_VisibleChanged;
            }
        }

        /// <summary>
        /// parent is not null here, because this handler is attached only to a non-null parent and
        /// detached before parent changes.
        /// </summary>
        private void parent_VisibleChanged(object sender, EventArgs e)
        {
            // Values are pushed to items each time the host shows the panel again.
            if (parent.Visible)
            {
                UpdateAnimationValues();
            }
        }

        /// <summary>
        /// Does nothing outside a simulation.
        /// </summary>
        public void UpdateAnimationValues()
        {
            if (_animation != null)
            {
                _animation.SetValuesToItems();
                OnAnimationValueChanged();
            }
        }

        /// <summary>
        /// When disposing is true, releases the designer components container; the base class
        /// disposes the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree, gives each radio button an AnimationFlag tag, and wires the
        /// change handlers. Each group's starting Value is assigned before its ValueChanged handler
        /// is subscribed. AutoScrollMinSize of 150 by 680 makes the panel scroll when the host is
        /// smaller than that.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var appearance1 = new Infragistics.Win.Appearance();
            var resources = new ComponentResourceManager(typeof (DesignerSimControl));
            var appearance2 = new Infragistics.Win.Appearance();
            var appearance3 = new Infragistics.Win.Appearance();
            var appearance4 = new Infragistics.Win.Appearance();
            var appearance5 = new Infragistics.Win.Appearance();
            var appearance6 = new Infragistics.Win.Appearance();
            var appearance7 = new Infragistics.Win.Appearance();
            var appearance8 = new Infragistics.Win.Appearance();
            var appearance9 = new Infragistics.Win.Appearance();
            var appearance10 = new Infragistics.Win.Appearance();
            var appearance11 = new Infragistics.Win.Appearance();
            var appearance12 = new Infragistics.Win.Appearance();
            var appearance13 = new Infragistics.Win.Appearance();
            var appearance14 = new Infragistics.Win.Appearance();
            var appearance15 = new Infragistics.Win.Appearance();
            var appearance16 = new Infragistics.Win.Appearance();
            scrollPanel = new UltraPanel();
            ultraGroupBox6 = new UltraGroupBox();
            sizeGroupBox = new UltraGroupBox();
            sizeValue = new ThreeRadioButtonGroup();
            btnStateConGroupBox = new UltraGroupBox();
            btnStateConValue = new ThreeRadioButtonGroup();
            inputGroupBox = new UltraGroupBox();
            inputValue = new ThreeRadioButtonGroup();
            buttonStateGroupBox = new UltraGroupBox();
            buttonStateValue = new FourRadioButtonGroup();
            fncBitmapGroupBox = new UltraGroupBox();
            fncBitmapValue = new ThreeRadioButtonGroup();
            visibleGroupBox = new UltraGroupBox();
            visibleValue = new ThreeRadioButtonGroup();
            colorSwellGroupBox = new UltraGroupBox();
            colorSwellValue = new ThreeRadioButtonGroup();
            scaleGroupBox = new UltraGroupBox();
            scaleValue = new ThreeRadioButtonGroup();
            blinkGroupBox = new UltraGroupBox();
            blinkValue = new ThreeRadioButtonGroup();
            colorGroupBox = new UltraGroupBox();
            colorChangeValue = new ThreeRadioButtonGroup();
            SymbolChangeGroupBox = new UltraGroupBox();
            symbolChangeValue = new ThreeRadioButtonGroup();
            moveGroupBox = new UltraGroupBox();
            moveValue = new ThreeRadioButtonGroup();
            rotationGroupBox = new UltraGroupBox();
            rotationValue = new ThreeRadioButtonGroup();
            numericGroupBox = new UltraGroupBox();
            logValueBtn = new CheckBox();
            textValue = new UltraTextEditor();
            numericValue = new TrackBarWithText();
            toolTip1 = new ToolTip(components);
            scrollPanel.ClientArea.SuspendLayout();
            scrollPanel.SuspendLayout();
            ((ISupportInitialize) ultraGroupBox6).BeginInit();
            ultraGroupBox6.SuspendLayout();
            ((ISupportInitialize) sizeGroupBox).BeginInit();
            sizeGroupBox.SuspendLayout();
            ((ISupportInitialize) btnStateConGroupBox).BeginInit();
            btnStateConGroupBox.SuspendLayout();
            ((ISupportInitialize) inputGroupBox).BeginInit();
            inputGroupBox.SuspendLayout();
            ((ISupportInitialize) buttonStateGroupBox).BeginInit();
            buttonStateGroupBox.SuspendLayout();
            ((ISupportInitialize) fncBitmapGroupBox).BeginInit();
            fncBitmapGroupBox.SuspendLayout();
            ((ISupportInitialize) visibleGroupBox).BeginInit();
            visibleGroupBox.SuspendLayout();
            ((ISupportInitialize) colorSwellGroupBox).BeginInit();
            colorSwellGroupBox.SuspendLayout();
            ((ISupportInitialize) scaleGroupBox).BeginInit();
            scaleGroupBox.SuspendLayout();
            ((ISupportInitialize) blinkGroupBox).BeginInit();
            blinkGroupBox.SuspendLayout();
            ((ISupportInitialize) colorGroupBox).BeginInit();
            colorGroupBox.SuspendLayout();
            ((ISupportInitialize) SymbolChangeGroupBox).BeginInit();
            SymbolChangeGroupBox.SuspendLayout();
            ((ISupportInitialize) moveGroupBox).BeginInit();
            moveGroupBox.SuspendLayout();
            ((ISupportInitialize) rotationGroupBox).BeginInit();
            rotationGroupBox.SuspendLayout();
            ((ISupportInitialize) numericGroupBox).BeginInit();
            numericGroupBox.SuspendLayout();
            ((ISupportInitialize) textValue).BeginInit();
            SuspendLayout();
            // 
            // scrollPanel
            // 
            appearance1.BackColor = Color.White;
            appearance1.BackColor2 = SystemColors.Control;
            appearance1.BackGradientStyle = GradientStyle.Vertical;
            scrollPanel.Appearance = appearance1;
            scrollPanel.AutoScroll = true;
            scrollPanel.AutoScrollMinSize = new Size(150, 680);
            scrollPanel.ClientArea.Controls.Add(ultraGroupBox6);
            scrollPanel.ClientArea.Controls.Add(numericGroupBox);
            resources.ApplyResources(scrollPanel, "scrollPanel");
            scrollPanel.Name = "scrollPanel";
            // 
            // ultraGroupBox6
            // 
            resources.ApplyResources(ultraGroupBox6, "ultraGroupBox6");
            appearance2.BackColor = SystemColors.Control;
            ultraGroupBox6.ContentAreaAppearance = appearance2;
            ultraGroupBox6.Controls.Add(sizeGroupBox);
            ultraGroupBox6.Controls.Add(btnStateConGroupBox);
            ultraGroupBox6.Controls.Add(inputGroupBox);
            ultraGroupBox6.Controls.Add(buttonStateGroupBox);
            ultraGroupBox6.Controls.Add(fncBitmapGroupBox);
            ultraGroupBox6.Controls.Add(visibleGroupBox);
            ultraGroupBox6.Controls.Add(colorSwellGroupBox);
            ultraGroupBox6.Controls.Add(scaleGroupBox);
            ultraGroupBox6.Controls.Add(blinkGroupBox);
            ultraGroupBox6.Controls.Add(colorGroupBox);
            ultraGroupBox6.Controls.Add(SymbolChangeGroupBox);
            ultraGroupBox6.Controls.Add(moveGroupBox);
            ultraGroupBox6.Controls.Add(rotationGroupBox);
            ultraGroupBox6.Name = "ultraGroupBox6";
            // 
            // sizeGroupBox
            // 
            resources.ApplyResources(sizeGroupBox, "sizeGroupBox");
            appearance3.BackColor = SystemColors.Control;
            sizeGroupBox.Appearance = appearance3;
            sizeGroupBox.Controls.Add(sizeValue);
            sizeGroupBox.Name = "sizeGroupBox";
            toolTip1.SetToolTip(sizeGroupBox, resources.GetString("sizeGroupBox.ToolTip"));
            // 
            // sizeValue
            // 
            resources.ApplyResources(sizeValue, "sizeValue");
            sizeValue.FirstRadioButtonImage = null;
            sizeValue.FirstRadioButtonTag = AnimationFlag.Normal;
            sizeValue.Name = "sizeValue";
            sizeValue.SecondRadioButtonImage = null;
            sizeValue.SecondRadioButtonTag = AnimationFlag.User;
            sizeValue.ThirdRadioButtonImage = null;
            sizeValue.ThirdRadioButtonTag = AnimationFlag.Max;
            sizeValue.Value = AnimationFlag.Normal;
            sizeValue.ValueChanged += sizeValue_ValueChanged;
            // 
            // btnStateConGroupBox
            // 
            resources.ApplyResources(btnStateConGroupBox, "btnStateConGroupBox");
            appearance4.BackColor = SystemColors.Control;
            btnStateConGroupBox.Appearance = appearance4;
            btnStateConGroupBox.Controls.Add(btnStateConValue);
            btnStateConGroupBox.Name = "btnStateConGroupBox";
            toolTip1.SetToolTip(btnStateConGroupBox, resources.GetString("btnStateConGroupBox.ToolTip"));
            // 
            // btnStateConValue
            // 
            resources.ApplyResources(btnStateConValue, "btnStateConValue");
            btnStateConValue.FirstRadioButtonImage = null;
            btnStateConValue.FirstRadioButtonTag = AnimationFlag.Blink;
            btnStateConValue.Name = "btnStateConValue";
            btnStateConValue.SecondRadioButtonImage = null;
            btnStateConValue.SecondRadioButtonTag = AnimationFlag.User;
            btnStateConValue.ThirdRadioButtonImage = null;
            btnStateConValue.ThirdRadioButtonTag = AnimationFlag.IdentOne;
            btnStateConValue.Value = AnimationFlag.Blink;
            btnStateConValue.ValueChanged += btnStateConValue_ValueChanged;
            // 
            // inputGroupBox
            // 
            resources.ApplyResources(inputGroupBox, "inputGroupBox");
            appearance5.BackColor = SystemColors.Control;
            inputGroupBox.Appearance = appearance5;
            inputGroupBox.Controls.Add(inputValue);
            inputGroupBox.Name = "inputGroupBox";
            toolTip1.SetToolTip(inputGroupBox, resources.GetString("inputGroupBox.ToolTip"));
            // 
            // inputValue
            // 
            resources.ApplyResources(inputValue, "inputValue");
            inputValue.FirstRadioButtonImage = null;
            inputValue.FirstRadioButtonTag = AnimationFlag.Blink;
            inputValue.Name = "inputValue";
            inputValue.SecondRadioButtonImage = null;
            inputValue.SecondRadioButtonTag = AnimationFlag.User;
            inputValue.ThirdRadioButtonImage = null;
            inputValue.ThirdRadioButtonTag = AnimationFlag.IdentOne;
            inputValue.Value = AnimationFlag.Blink;
            inputValue.ValueChanged += inputValue_ValueChanged;
            // 
            // buttonStateGroupBox
            // 
            resources.ApplyResources(buttonStateGroupBox, "buttonStateGroupBox");
            appearance6.BackColor = SystemColors.Control;
            buttonStateGroupBox.Appearance = appearance6;
            buttonStateGroupBox.Controls.Add(buttonStateValue);
            buttonStateGroupBox.Name = "buttonStateGroupBox";
            toolTip1.SetToolTip(buttonStateGroupBox, resources.GetString("buttonStateGroupBox.ToolTip"));
            // 
            // buttonStateValue
            // 
            resources.ApplyResources(buttonStateValue, "buttonStateValue");
            buttonStateValue.FirstRadioButtonImage = null;
            buttonStateValue.FirstRadioButtonTag = AnimationFlag.Disabled;
            buttonStateValue.FourthdRadioButtonTag = AnimationFlag.Active;
            buttonStateValue.FourthRadioButtonImage = null;
            buttonStateValue.Name = "buttonStateValue";
            buttonStateValue.SecondRadioButtonImage = null;
            buttonStateValue.SecondRadioButtonTag = AnimationFlag.Pressed;
            buttonStateValue.ThirdRadioButtonImage = null;
            buttonStateValue.ThirdRadioButtonTag = AnimationFlag.Inactive;
            buttonStateValue.Value = AnimationFlag.Disabled;
            buttonStateValue.ValueChanged += buttonStateValue_ValueChanged;
            // 
            // fncBitmapGroupBox
            // 
            resources.ApplyResources(fncBitmapGroupBox, "fncBitmapGroupBox");
            appearance7.BackColor = SystemColors.Control;
            fncBitmapGroupBox.Appearance = appearance7;
            fncBitmapGroupBox.Controls.Add(fncBitmapValue);
            fncBitmapGroupBox.Name = "fncBitmapGroupBox";
            toolTip1.SetToolTip(fncBitmapGroupBox, resources.GetString("fncBitmapGroupBox.ToolTip"));
            // 
            // fncBitmapValue
            // 
            resources.ApplyResources(fncBitmapValue, "fncBitmapValue");
            fncBitmapValue.FirstRadioButtonImage = null;
            fncBitmapValue.FirstRadioButtonTag = AnimationFlag.Blink;
            fncBitmapValue.Name = "fncBitmapValue";
            fncBitmapValue.SecondRadioButtonImage = null;
            fncBitmapValue.SecondRadioButtonTag = AnimationFlag.User;
            fncBitmapValue.ThirdRadioButtonImage = null;
            fncBitmapValue.ThirdRadioButtonTag = AnimationFlag.IdentOne;
            fncBitmapValue.Value = AnimationFlag.Blink;
            fncBitmapValue.ValueChanged += fncBitmapValue_ValueChanged;
            // 
            // visibleGroupBox
            // 
            resources.ApplyResources(visibleGroupBox, "visibleGroupBox");
            appearance8.BackColor = SystemColors.Control;
            visibleGroupBox.Appearance = appearance8;
            visibleGroupBox.Controls.Add(visibleValue);
            visibleGroupBox.Name = "visibleGroupBox";
            toolTip1.SetToolTip(visibleGroupBox, resources.GetString("visibleGroupBox.ToolTip"));
            // 
            // visibleValue
            // 
            resources.ApplyResources(visibleValue, "visibleValue");
            visibleValue.FirstRadioButtonImage = null;
            visibleValue.FirstRadioButtonTag = AnimationFlag.Blink;
            visibleValue.Name = "visibleValue";
            visibleValue.SecondRadioButtonImage = null;
            visibleValue.SecondRadioButtonTag = AnimationFlag.User;
            visibleValue.ThirdRadioButtonImage = null;
            visibleValue.ThirdRadioButtonTag = AnimationFlag.IdentOne;
            visibleValue.Value = AnimationFlag.IdentOne;
            visibleValue.ValueChanged += visibleValue_ValueChanged;
            // 
            // colorSwellGroupBox
            // 
            resources.ApplyResources(colorSwellGroupBox, "colorSwellGroupBox");
            appearance9.BackColor = SystemColors.Control;
            colorSwellGroupBox.Appearance = appearance9;
            colorSwellGroupBox.Controls.Add(colorSwellValue);
            colorSwellGroupBox.Name = "colorSwellGroupBox";
            toolTip1.SetToolTip(colorSwellGroupBox, resources.GetString("colorSwellGroupBox.ToolTip"));
            // 
            // colorSwellValue
            // 
            resources.ApplyResources(colorSwellValue, "colorSwellValue");
            colorSwellValue.FirstRadioButtonImage = null;
            colorSwellValue.FirstRadioButtonTag = AnimationFlag.Normal;
            colorSwellValue.Name = "colorSwellValue";
            colorSwellValue.SecondRadioButtonImage = null;
            colorSwellValue.SecondRadioButtonTag = AnimationFlag.User;
            colorSwellValue.ThirdRadioButtonImage = null;
            colorSwellValue.ThirdRadioButtonTag = AnimationFlag.Max;
            colorSwellValue.Value = AnimationFlag.Normal;
            colorSwellValue.ValueChanged += colorSwellValue_ValueChanged;
            // 
            // scaleGroupBox
            // 
            resources.ApplyResources(scaleGroupBox, "scaleGroupBox");
            appearance10.BackColor = SystemColors.Control;
            scaleGroupBox.Appearance = appearance10;
            scaleGroupBox.Controls.Add(scaleValue);
            scaleGroupBox.Name = "scaleGroupBox";
            toolTip1.SetToolTip(scaleGroupBox, resources.GetString("scaleGroupBox.ToolTip"));
            // 
            // scaleValue
            // 
            resources.ApplyResources(scaleValue, "scaleValue");
            scaleValue.FirstRadioButtonImage = null;
            scaleValue.FirstRadioButtonTag = AnimationFlag.Normal;
            scaleValue.Name = "scaleValue";
            scaleValue.SecondRadioButtonImage = null;
            scaleValue.SecondRadioButtonTag = AnimationFlag.User;
            scaleValue.ThirdRadioButtonImage = null;
            scaleValue.ThirdRadioButtonTag = AnimationFlag.Max;
            scaleValue.Value = AnimationFlag.Normal;
            scaleValue.ValueChanged += scaleValue_ValueChanged;
            // 
            // blinkGroupBox
            // 
            resources.ApplyResources(blinkGroupBox, "blinkGroupBox");
            appearance11.BackColor = SystemColors.Control;
            blinkGroupBox.Appearance = appearance11;
            blinkGroupBox.Controls.Add(blinkValue);
            blinkGroupBox.Name = "blinkGroupBox";
            toolTip1.SetToolTip(blinkGroupBox, resources.GetString("blinkGroupBox.ToolTip"));
            // 
            // blinkValue
            // 
            resources.ApplyResources(blinkValue, "blinkValue");
            blinkValue.FirstRadioButtonImage = null;
            blinkValue.FirstRadioButtonTag = AnimationFlag.Blink;
            blinkValue.Name = "blinkValue";
            blinkValue.SecondRadioButtonImage = null;
            blinkValue.SecondRadioButtonTag = AnimationFlag.User;
            blinkValue.ThirdRadioButtonImage = null;
            blinkValue.ThirdRadioButtonTag = AnimationFlag.IdentOne;
            blinkValue.Value = AnimationFlag.Blink;
            blinkValue.ValueChanged += blinkValue_ValueChanged;
            // 
            // colorGroupBox
            // 
            resources.ApplyResources(colorGroupBox, "colorGroupBox");
            appearance12.BackColor = SystemColors.Control;
            colorGroupBox.Appearance = appearance12;
            colorGroupBox.Controls.Add(colorChangeValue);
            colorGroupBox.Name = "colorGroupBox";
            toolTip1.SetToolTip(colorGroupBox, resources.GetString("colorGroupBox.ToolTip"));
            // 
            // colorChangeValue
            // 
            resources.ApplyResources(colorChangeValue, "colorChangeValue");
            colorChangeValue.FirstRadioButtonImage = null;
            colorChangeValue.FirstRadioButtonTag = AnimationFlag.Normal;
            colorChangeValue.Name = "colorChangeValue";
            colorChangeValue.SecondRadioButtonImage = null;
            colorChangeValue.SecondRadioButtonTag = AnimationFlag.User;
            colorChangeValue.ThirdRadioButtonImage = null;
            colorChangeValue.ThirdRadioButtonTag = AnimationFlag.Max;
            colorChangeValue.Value = AnimationFlag.Normal;
            colorChangeValue.ValueChanged += colorChangeValue_ValueChanged;
            // 
            // SymbolChangeGroupBox
            // 
            resources.ApplyResources(SymbolChangeGroupBox, "SymbolChangeGroupBox");
            appearance13.BackColor = SystemColors.Control;
            SymbolChangeGroupBox.Appearance = appearance13;
            SymbolChangeGroupBox.Controls.Add(symbolChangeValue);
            SymbolChangeGroupBox.Name = "SymbolChangeGroupBox";
            toolTip1.SetToolTip(SymbolChangeGroupBox, resources.GetString("SymbolChangeGroupBox.ToolTip"));
            // 
            // symbolChangeValue
            // 
            resources.ApplyResources(symbolChangeValue, "symbolChangeValue");
            symbolChangeValue.FirstRadioButtonImage = null;
            symbolChangeValue.FirstRadioButtonTag = AnimationFlag.Normal;
            symbolChangeValue.Name = "symbolChangeValue";
            symbolChangeValue.SecondRadioButtonImage = null;
            symbolChangeValue.SecondRadioButtonTag = AnimationFlag.User;
            symbolChangeValue.ThirdRadioButtonImage = null;
            symbolChangeValue.ThirdRadioButtonTag = AnimationFlag.Max;
            symbolChangeValue.Value = AnimationFlag.Normal;
            symbolChangeValue.ValueChanged += SymbolChangeValue_ValueChanged;
            symbolChangeValue.Load += SymbolChangeValue_ValueChanged;
            // 
            // moveGroupBox
            // 
            resources.ApplyResources(moveGroupBox, "moveGroupBox");
            appearance14.BackColor = SystemColors.Control;
            moveGroupBox.Appearance = appearance14;
            moveGroupBox.Controls.Add(moveValue);
            moveGroupBox.Name = "moveGroupBox";
            toolTip1.SetToolTip(moveGroupBox, resources.GetString("moveGroupBox.ToolTip"));
            // 
            // moveValue
            // 
            resources.ApplyResources(moveValue, "moveValue");
            moveValue.FirstRadioButtonImage = null;
            moveValue.FirstRadioButtonTag = AnimationFlag.Normal;
            moveValue.Name = "moveValue";
            moveValue.SecondRadioButtonImage = null;
            moveValue.SecondRadioButtonTag = AnimationFlag.User;
            moveValue.ThirdRadioButtonImage = null;
            moveValue.ThirdRadioButtonTag = AnimationFlag.Max;
            moveValue.Value = AnimationFlag.Normal;
            moveValue.ValueChanged += moveValue_ValueChanged;
            // 
            // rotationGroupBox
            // 
            resources.ApplyResources(rotationGroupBox, "rotationGroupBox");
            appearance15.BackColor = SystemColors.Control;
            rotationGroupBox.Appearance = appearance15;
            rotationGroupBox.Controls.Add(rotationValue);
            rotationGroupBox.Name = "rotationGroupBox";
            toolTip1.SetToolTip(rotationGroupBox, resources.GetString("rotationGroupBox.ToolTip"));
            // 
            // rotationValue
            // 
            resources.ApplyResources(rotationValue, "rotationValue");
            rotationValue.FirstRadioButtonImage = null;
            rotationValue.FirstRadioButtonTag = AnimationFlag.Normal;
            rotationValue.Name = "rotationValue";
            rotationValue.SecondRadioButtonImage = null;
            rotationValue.SecondRadioButtonTag = AnimationFlag.User;
            rotationValue.ThirdRadioButtonImage = null;
            rotationValue.ThirdRadioButtonTag = AnimationFlag.Max;
            rotationValue.Value = AnimationFlag.Normal;
            rotationValue.ValueChanged += rotationValue_ValueChanged;
            // 
            // numericGroupBox
            // 
            resources.ApplyResources(numericGroupBox, "numericGroupBox");
            appearance16.BackColor = SystemColors.Control;
            numericGroupBox.ContentAreaAppearance = appearance16;
            numericGroupBox.Controls.Add(logValueBtn);
            numericGroupBox.Controls.Add(textValue);
            numericGroupBox.Controls.Add(numericValue);
            numericGroupBox.Name = "numericGroupBox";
            // 
            // logValueBtn
            // 
            resources.ApplyResources(logValueBtn, "logValueBtn");
            logValueBtn.Name = "logValueBtn";
            logValueBtn.UseVisualStyleBackColor = true;
            logValueBtn.CheckedChanged += logValueBtn_CheckedValueChanged;
            // 
            // textValue
            // 
            resources.ApplyResources(textValue, "textValue");
            textValue.Name = "textValue";
            textValue.ValueChanged += textValue_ValueChanged;
            // 
            // numericValue
            // 
            resources.ApplyResources(numericValue, "numericValue");
            numericValue.BackColor = SystemColors.Control;
            numericValue.MaxValue = 100;
            numericValue.MinValue = 0;
            numericValue.Name = "numericValue";
            numericValue.Value = 0;
            numericValue.ValueChanged += numericValue_ValueChanged;
            // 
            // DesignerSimControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(scrollPanel);
            Name = "DesignerSimControl";
            ParentChanged += DesignerSimControl_ParentChanged;
            scrollPanel.ClientArea.ResumeLayout(false);
            scrollPanel.ResumeLayout(false);
            ((ISupportInitialize) ultraGroupBox6).EndInit();
            ultraGroupBox6.ResumeLayout(false);
            ((ISupportInitialize) sizeGroupBox).EndInit();
            sizeGroupBox.ResumeLayout(false);
            ((ISupportInitialize) btnStateConGroupBox).EndInit();
            btnStateConGroupBox.ResumeLayout(false);
            ((ISupportInitialize) inputGroupBox).EndInit();
            inputGroupBox.ResumeLayout(false);
            ((ISupportInitialize) buttonStateGroupBox).EndInit();
            buttonStateGroupBox.ResumeLayout(false);
            ((ISupportInitialize) fncBitmapGroupBox).EndInit();
            fncBitmapGroupBox.ResumeLayout(false);
            ((ISupportInitialize) visibleGroupBox).EndInit();
            visibleGroupBox.ResumeLayout(false);
            ((ISupportInitialize) colorSwellGroupBox).EndInit();
            colorSwellGroupBox.ResumeLayout(false);
            ((ISupportInitialize) scaleGroupBox).EndInit();
            scaleGroupBox.ResumeLayout(false);
            ((ISupportInitialize) blinkGroupBox).EndInit();
            blinkGroupBox.ResumeLayout(false);
            ((ISupportInitialize) colorGroupBox).EndInit();
            colorGroupBox.ResumeLayout(false);
            ((ISupportInitialize) SymbolChangeGroupBox).EndInit();
            SymbolChangeGroupBox.ResumeLayout(false);
            ((ISupportInitialize) moveGroupBox).EndInit();
            moveGroupBox.ResumeLayout(false);
            ((ISupportInitialize) rotationGroupBox).EndInit();
            rotationGroupBox.ResumeLayout(false);
            ((ISupportInitialize) numericGroupBox).EndInit();
            numericGroupBox.ResumeLayout(false);
            numericGroupBox.PerformLayout();
            ((ISupportInitialize) textValue).EndInit();
            ResumeLayout(false);
        }
    }
}
