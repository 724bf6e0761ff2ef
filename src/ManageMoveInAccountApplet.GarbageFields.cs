/*
 * Builds the garbage and quantity service sections of the move-in services view, one dynamic
 * control tree per service option. SwapGarbageField and SwapQuantityField each load the fields for
 * a service option in DisplayOrder, swap the applet to a view whose name includes that option's
 * key, clear the "gaServices" group area and rebuild it field by field. Garbage fields go through
 * LoadGarbageField, which draws the prompt and help links, then the item controls for the field's
 * prompt type, and then an optional pickup-day line. For incremented fields, the rows in the
 * quantity table kept in state (m_SVQuantityTable) decide how many extra item groups
 * LoadAdditionalGarbageTextLinks adds and which item in each group shows as chosen. Every step
 * adds its outcome to a single Result, and later steps check IsSuccess on that combined value.
 */
using System;
using System.Data;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.CRM;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Billing
{
	public partial class ManageMoveInAccountApplet : ChildVisualApplet
	{

        //MOL-152 Added code for the garbage fileds into this method
        //MOL-161 Code copied to MoveInAccount V8.0 
        // Purpose - Load the garbage fields that are on this service type
        private Result LoadGarbageField(IGarbageField p_objGarbageField, DynamicGUI p_dgGarbageService, int p_iServiceOptionKey)
        {
            // Draws one garbage field into p_dgGarbageService and returns the combined Result of
            // every step. The order is: prompt label, help links, item controls for the prompt
            // type, then pickup text. Most helper calls first reset the parent to the default, so
            // each block sits at the top level and not inside the template left active by the step
            // before.
            Result objResult = Result.Success;
            int iCounter = NullDefault.IntDefault;
            // strID is the template text for the field's prompt line. It starts with one
            // placeholder, and each help link adds one more. If the counter starts at n and two
            // help rows load, the text goes "{n}", then "{n} {n+1}", then "{n} {n+1} {n+2}".
            string strID = "{" + iCounter + "}";
            // A previous field's call can leave the parent set inside its own template, so reset
            // it before adding this field's template.
            p_dgGarbageService.SetToDefaultParent();

            // Create textTemplate for each garbage field 
            objResult += p_dgGarbageService.AddTextTemplate("ttGarbageField" + p_objGarbageField.GarbageFieldKey, NullDefault.StringDefault, 760);
            if (objResult.IsSuccess)
            {
                // Later labels are added under this template until the parent is reset.
                p_dgGarbageService.SetParent("ttGarbageField" + p_objGarbageField.GarbageFieldKey);
                objResult += p_dgGarbageService.SetTextTemplateText("ttGarbageField" + p_objGarbageField.GarbageFieldKey, strID);
                //MOL-164 - Added the check for fail on the above SetTextTemplateText
                if (objResult.IsSuccess)
                {
                    // The prompt label is only added if setting the template text worked. The
                    // prompt is shown after three non-breaking spaces as an indent.
                    objResult += p_dgGarbageService.AddLabel("lblGarbageField" + p_objGarbageField.GarbageFieldKey, "&nbsp;&nbsp;&nbsp;" + p_objGarbageField.MoveInPrompt, NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Left, false, 0, "MoveInPrompt Question for GarbageField Service");
                }
            }

            // Get appropriate help links
            IGarbageFieldHelpCollection obsGarbageFieldHelps = NewComponent(m_GARBAGEFIELDHELPMoniker, CurrentUser) as IGarbageFieldHelpCollection;
            // If the help component can't be created, nothing below this point runs: no help
            // links, no item controls and no pickup text. Only the error at the end of this method
            // is added.
            if (obsGarbageFieldHelps != null)
            {
                // Restricts the help rows to this field, in DisplayOrder, so the links appear in a
                // fixed order after the prompt.
                obsGarbageFieldHelps.GarbageField = p_objGarbageField.GarbageFieldKey;
                obsGarbageFieldHelps.SetOrderBy("DisplayOrder", OrderByDirection.Ascending);
                objResult += obsGarbageFieldHelps.Load();
                if (objResult.IsSuccess)
                {
                    foreach (IGarbageFieldHelp obrGarbageFieldHelp in obsGarbageFieldHelps)
                    {
                        iCounter++;
                        // The template text is widened by one placeholder before each help label
                        // is added, so the number of placeholders keeps pace with the number of
                        // child labels.
                        strID = strID + " {" + iCounter + "}";
                        objResult += p_dgGarbageService.SetTextTemplateText("ttGarbageField" + p_objGarbageField.GarbageFieldKey, strID);
                        // The label ID joins the help key and the knowledge base key with an
                        // underscore. The label is wired to the OnClickHelpLink handler and shown
                        // in green.
                        objResult += p_dgGarbageService.AddLabel("lblGarbgeFieldHelp" + obrGarbageFieldHelp.GarbageFieldHelpKey + "_" + obrGarbageFieldHelp.KnowledgeBase.KnowledgeBaseKey, "<Font Color = Green>" + obrGarbageFieldHelp.HelpLinkText + "</Font>", "OnClickHelpLink", true, DynamicGUI.ControlAlignment.Left, false, 0, "GarbageField Service Help Link");
                    }
                        //ENDMOL-152

                    if (p_objGarbageField.PromptType == MoveInItemPromptType.LinkText)
                    {
                        // Counts the control groups for this field. LoadGarbageTextLinks and
                        // LoadAdditionalLinks take it by ref, so they can move it forward between
                        // the steps here.
                        int iControlIdCount = NullDefault.IntDefault;
                        p_dgGarbageService.SetToDefaultParent();
                        objResult += LoadGarbageTextLinks(p_objGarbageField, p_dgGarbageService, p_iServiceOptionKey, ref iControlIdCount);

                        if (objResult.IsSuccess)
                        {
                            // The quantity table in state holds the user's picks for each field.
                            // Without it, only the base text links are drawn.
                            DataTable dataTable = GetStateValue(m_SVQuantityTable) as DataTable;
                            if (dataTable != null)
                            {
                                // Moves the counter past the slot used by the base links, so the
                                // first extra group gets a new number.
                                iControlIdCount++;
                                // Rows for this field with FieldType 'G' and Increment 'Y' each
                                // stand for one more group the user has added. Their count sets
                                // how many times the loop below runs.
                                DataRow[] drow = dataTable.Select("FieldKey = " + "'" + p_objGarbageField.GarbageFieldKey + "'" + " AND FieldType = 'G' AND Increment = 'Y'");
                                // With k incremented rows, the order is:
                                // LoadAdditionalLinks(true), then for each row an extra item group
                                // followed by LoadAdditionalLinks. The flag is true for every row
                                // but the last, which gets false. With k = 2 the flags run true,
                                // true, false.
                                if (drow.Length > 0)
                                {
                                    p_dgGarbageService.SetToDefaultParent();
                                    objResult += LoadAdditionalLinks(p_objGarbageField, p_iServiceOptionKey, p_dgGarbageService, ref iControlIdCount, true);
                                    if (objResult.IsSuccess)
                                    {
                                        int iCount = NullDefault.IntDefault;
                                        foreach (DataRow drowRow in drow)
                                        {
                                            // Once the combined result has failed, no more extra
                                            // item groups are drawn. The counter still moves and
                                            // LoadAdditionalLinks still runs for the remaining
                                            // rows.
                                            if (objResult.IsSuccess)
                                            {
                                                p_dgGarbageService.SetToDefaultParent();
                                                objResult += LoadAdditionalGarbageTextLinks(p_objGarbageField, p_dgGarbageService, p_iServiceOptionKey, ref iControlIdCount);
                                            }
                                            // Each extra group uses a new counter value, so its
                                            // group area and template IDs differ from the group
                                            // before it.
                                            iControlIdCount++;
                                            if (iCount == drow.Length - 1)
                                            {
                                                p_dgGarbageService.SetToDefaultParent();
                                                objResult += LoadAdditionalLinks(p_objGarbageField, p_iServiceOptionKey, p_dgGarbageService, ref iControlIdCount, false);
                                            }
                                            else
                                            {
                                                p_dgGarbageService.SetToDefaultParent();
                                                objResult += LoadAdditionalLinks(p_objGarbageField, p_iServiceOptionKey, p_dgGarbageService, ref iControlIdCount, true);
                                            }
                                            iCount++;
                                        }
                                    }
                                }
                                else
                                {
                                    // No incremented rows exist for this field. If the table has
                                    // no row with Key '0' for it, one is seeded from the field's
                                    // default item before the trailing links are drawn.
                                    DataTable dTable = GetStateValue(m_SVQuantityTable) as DataTable;
                                    if (dTable != null)
                                    {
                                        DataRow[] dtRow = dataTable.Select("FieldKey = " + "'" + Converter.CastToInt(p_objGarbageField.GarbageFieldKey) + "'" + " AND Key = " + "'" + 0 + "'" + " AND FieldType = 'G'");
                                        // The seeding only happens once for each field. After a
                                        // row with Key '0' exists, later redraws skip this block.
                                        if (dtRow.Length == 0)
                                        {
                                            // This item collection is loaded with no sort order
                                            // set, so if several items are marked default, which
                                            // one is seeded depends on the collection's own order.
                                            IGarbageItemCollection obsGarbageItem = NewComponent(m_GARBAGEITEMSMoniker, CurrentUser) as IGarbageItemCollection;

                                            if (obsGarbageItem != null)
                                            {
                                                obsGarbageItem.GarbageField = p_objGarbageField.GarbageFieldKey;
                                                objResult += obsGarbageItem.Load();
                                                if (objResult.IsSuccess)
                                                {
                                                    foreach (IGarbageItem obrGarbageItem in obsGarbageItem)
                                                    {
                                                        // Only the first default item found is used, because
                                                        // of the break. If no item is marked default, no row
                                                        // is added.
                                                        if (obrGarbageItem.IsDefault)
                                                        {
                                                            // The new row's values are the field key, the
                                                            // default item key, "G", two "X" values and 0, in
                                                            // the table's column order.
                                                            dataTable.Rows.Add(new object[] { Converter.CastToInt(p_objGarbageField.GarbageFieldKey), obrGarbageItem.GarbageItemKey, "G", "X", "X", 0 });
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    p_dgGarbageService.SetToDefaultParent();
                                    // The flag is false here, the same value the incremented path
                                    // passes for its last row.
                                    objResult += LoadAdditionalLinks(p_objGarbageField, p_iServiceOptionKey, p_dgGarbageService, ref iControlIdCount, false);
                                }
                            }
                        }
                    }
                    else if (p_objGarbageField.PromptType == MoveInItemPromptType.RadioButton)
                    {
                        // Unlike the text-link branch, LoadGarbageRadioLinks and
                        // LoadAdditionalGarbageRadioLinks get the counter by value. Here it only
                        // changes through the increments below and the ref argument of
                        // LoadAdditionalLinks.
                        int iControlIdCount = NullDefault.IntDefault;
                        p_dgGarbageService.SetToDefaultParent();
                        objResult += LoadGarbageRadioLinks(p_objGarbageField, p_dgGarbageService, p_iServiceOptionKey, iControlIdCount);
                        if (objResult.IsSuccess)
                        {
                            DataTable dataTable = GetStateValue(m_SVQuantityTable) as DataTable;
                            if (dataTable != null)
                            {
                                iControlIdCount++;
                                // Same filter and the same group-building order as the text-link
                                // branch, but it draws radio-style item groups.
                                DataRow[] drow = dataTable.Select("FieldKey = " + "'" + p_objGarbageField.GarbageFieldKey + "'" + " AND FieldType = 'G' AND Increment = 'Y'");
                                if (drow.Length > 0)
                                {
                                    p_dgGarbageService.SetToDefaultParent();
                                    objResult += LoadAdditionalLinks(p_objGarbageField, p_iServiceOptionKey, p_dgGarbageService, ref iControlIdCount, true);
                                    if (objResult.IsSuccess)
                                    {
                                        int iCount = NullDefault.IntDefault;
                                        foreach (DataRow drowRow in drow)
                                        {
                                            if (objResult.IsSuccess)
                                            {
                                                p_dgGarbageService.SetToDefaultParent();
                                                // Only draws an extra radio group while the combined
                                                // result is still a success. The counter and
                                                // trailing links move on either way.
                                                objResult += LoadAdditionalGarbageRadioLinks(p_objGarbageField, p_dgGarbageService, p_iServiceOptionKey, iControlIdCount);
                                            }
                                            iControlIdCount++;
                                            if (iCount == drow.Length - 1)
                                            {
                                                p_dgGarbageService.SetToDefaultParent();
                                                objResult += LoadAdditionalLinks(p_objGarbageField, p_iServiceOptionKey, p_dgGarbageService, ref iControlIdCount, false);
                                            }
                                            else
                                            {
                                                p_dgGarbageService.SetToDefaultParent();
                                                objResult += LoadAdditionalLinks(p_objGarbageField, p_iServiceOptionKey, p_dgGarbageService, ref iControlIdCount, true);
                                            }
                                            iCount++;
                                        }
                                    }
                                }
                                else
                                {
                                    // Same default-item seeding as the text-link branch. This copy
                                    // runs its Key '0' query on dTable.
                                    DataTable dTable = GetStateValue(m_SVQuantityTable) as DataTable;
                                    if (dTable != null)
                                    {
                                        DataRow[] dtRow = dTable.Select("FieldKey = " + "'" + Converter.CastToInt(p_objGarbageField.GarbageFieldKey) + "'" + " AND Key = " + "'" + 0 + "'" + " AND FieldType = 'G'");
                                        if (dtRow.Length == 0)
                                        {
                                            IGarbageItemCollection obsGarbageItem = NewComponent(m_GARBAGEITEMSMoniker, CurrentUser) as IGarbageItemCollection;

                                            if (obsGarbageItem != null)
                                            {
                                                obsGarbageItem.GarbageField = p_objGarbageField.GarbageFieldKey;
                                                objResult += obsGarbageItem.Load();
                                                if (objResult.IsSuccess)
                                                {
                                                    foreach (IGarbageItem obrGarbageItem in obsGarbageItem)
                                                    {
                                                        if (obrGarbageItem.IsDefault)
                                                        {
                                                            dataTable.Rows.Add(new object[] { Converter.CastToInt(p_objGarbageField.GarbageFieldKey), obrGarbageItem.GarbageItemKey, "G", "X", "X", 0 });
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // Adds the trailing links with the flag false after the
                                    // default row has been seeded.
                                    p_dgGarbageService.SetToDefaultParent();
                                    objResult += LoadAdditionalLinks(p_objGarbageField, p_iServiceOptionKey, p_dgGarbageService, ref iControlIdCount, false);
                                }
                            }
                        }
                    }

                    else if (p_objGarbageField.PromptType == MoveInItemPromptType.NumericTextBox)
                    {
                        // Numeric fields get neither the extra-group loop nor the default-row
                        // seeding. Only their base controls are drawn.
                        p_dgGarbageService.SetToDefaultParent();
                        objResult += LoadGarbageNumericLinks(p_objGarbageField, p_dgGarbageService, p_iServiceOptionKey);
                    }
                    #region Load Pickup Text
                    // Pickup text is added for every prompt type, but only when the field has
                    // some. Its "[DAY]" token is replaced with the pickup day.
                    if (p_objGarbageField.PickupText != NullDefault.StringDefault)
                    {
                        string strDay = NullDefault.StringDefault;
                        int iAddressKey = NullDefault.IntDefault;

                        // If there is no current account, the address key stays at its default
                        // value and is passed to ReplaceDay as it is.
                        IAccount obrCurrentAccount = CompList.GetByID(m_ACCOUNT) as IAccount;
                        if (obrCurrentAccount != null)
                        {
                            iAddressKey = obrCurrentAccount.Address.AddressKey;
                        }
                        // ReplaceDay works out the day text from the address key. If it fails, the
                        // pickup line is skipped.
                        objResult += ReplaceDay(iAddressKey, out strDay);

                        if (objResult.IsSuccess)
                        {
                            string strText = p_objGarbageField.PickupText;
                            // Only the literal token "[DAY]" is replaced. Every occurrence of it
                            // in the text is swapped for the day.
                            strText = strText.Replace("[DAY]", strDay);
                            p_dgGarbageService.SetToDefaultParent();
                            // The pickup text gets its own template, with an ID keyed by the
                            // field, at the top level after the field's other controls.
                            objResult += p_dgGarbageService.AddTextTemplate("ttGarbageFieldPickUpText" + p_objGarbageField.GarbageFieldKey, NullDefault.StringDefault, 760);
                            if (objResult.IsSuccess)
                            {
                                p_dgGarbageService.SetParent("ttGarbageFieldPickUpText" + p_objGarbageField.GarbageFieldKey);
                                // The pickup template only ever holds one child label, so a single
                                // "{0}" placeholder is enough.
                                objResult += p_dgGarbageService.SetTextTemplateText("ttGarbageFieldPickUpText" + p_objGarbageField.GarbageFieldKey, "{0}");
                                if (objResult.IsSuccess)
                                {
                                    // Line breaks before and after the text set it apart from the
                                    // item controls above it.
                                    objResult += p_dgGarbageService.AddLabel("lblPickUpText" + p_objGarbageField.GarbageFieldKey, "<BR>&nbsp;&nbsp;&nbsp;" + strText + "<BR>", NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Left, false, 0, NullDefault.StringDefault);
                                }
                            }
                        }
                    }
                    #endregion
                }
                else
                {
                    // A failed help load adds this error on top of the failure already in the
                    // result. The prompt label drawn earlier stays on the page.
                    objResult += new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Error, "Unable to load GarbageFieldHelp Collection in LoadGarbageField().");
                }
            }
            else
            {
                // No help component means the field shows only its prompt.
                objResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "GarbageFieldHelp Collection component is null in LoadGarbageField().");
            }
            return objResult;
        }


        //MOL-152 Added the garbage swap code in this method
        //MOL-161 Code copied to MoveInAccount V8.0 
        // Purpose - Toggle between Applet's views the Services
        private Result SwapQuantityField(int p_iServiceOptionKey)
        {
            // Rebuilds the services area with the quantity fields for one service option. The
            // order is: load the fields, work out the view name, swap the view, then clear and
            // redraw. The redraw only happens if the swap worked.
            Result objResult = Result.Success;

            //Load Applet Decorator based on the selection chosen on the Current service page
            IQuantityFieldCollection obsQuantityField = NewComponent(m_QUANTITYFIELDMoniker, CurrentUser) as IQuantityFieldCollection;
            if (obsQuantityField != null)
            {

                // Filters to the chosen service option and sorts by DisplayOrder, so fields are
                // drawn in that order.
                obsQuantityField.ServiceOptions = p_iServiceOptionKey;
                obsQuantityField.SetOrderBy("DisplayOrder", OrderByDirection.Ascending);
                objResult += obsQuantityField.Load();
                if (objResult.IsSuccess)
                {
                    // Get the yesLabel id
                    string strDecorator = NullDefault.StringDefault;
                    // The decorator ID of m_YESLabel is the first part of the view name passed to
                    // SwapView.
                    objResult += GetDecoratorID(m_YESLabel, out strDecorator);

                    // Swap the View (but retain the button state that was chosen)
                    if (objResult.IsSuccess)
                    {
                        // The view name joins the decorator ID, "uccQuantityField" and the option
                        // key. For option 12 it ends in "uccQuantityField12", so each service
                        // option gets its own view on MoveInAccountServices.ascx.
                        objResult += SwapView(strDecorator + "uccQuantityField" + p_iServiceOptionKey, base.PagePath + "/MoveInAccountServices.ascx");
                    }

                    // Clear out the UI before loading the controls if swap view successfull
                    if (objResult.IsSuccess)
                    {
                        // Clear out the UI before loading the controls
                        GroupArea gaServices = this.FindControl("gaServices") as GroupArea;
                        if (gaServices != null)
                        {
                            // The old controls are removed before the redraw, so fields from the
                            // last option don't stay on screen. If "gaServices" isn't found,
                            // nothing is drawn and no error is added.
                            gaServices.Controls.Clear();
                            // One DynamicGUI wraps the cleared area and is shared by every field,
                            // so each field's controls are added after the last one's.
                            DynamicGUI dgServices = new DynamicGUI(gaServices);
                            dgServices.SetToDefaultParent();
                         
                            // Iterate through each quantity field
                            foreach (IQuantityField obrQuantityField in obsQuantityField)
                            {
                                // Pass the quantity field in as a parameter and load the quantity field
                                // Only load the Quantity field if it has a Prompt
                                if (obrQuantityField.MoveInPrompt != NullDefault.StringDefault)
                                {
                                    // Fields with no move-in prompt are skipped. Each drawn field
                                    // adds its result to the total, and a failure does not stop
                                    // later fields from being drawn.
                                    objResult += LoadQuantityField(obrQuantityField, dgServices, p_iServiceOptionKey);
                                }
                            }
                        }
                    }
                }
                else
                {
                    objResult += new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Error, "Unable to load QuantityFieldCollection in SwapQuantityField().");
                }
            }
            else
            {
                objResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "QuantityField Collection  component is null in SwapQuantityField().");
            }

            return objResult;
        }

        // Purpose - Change the services by swapping views
        private Result SwapGarbageField(int p_iServiceOptionKey)
        {
            // Does the same as SwapQuantityField for garbage fields: load the fields for the
            // option, swap to that option's view, clear "gaServices", then draw each field that
            // has a prompt with LoadGarbageField.
            Result objResult = Result.Success;

            // Load Applet Decorator based on the selection chosen on the Current service page
            IGarbageFieldCollection obsGarbageFields = NewComponent(m_GARBAGEFIELDMoniker, CurrentUser) as IGarbageFieldCollection;
            if (obsGarbageFields != null)
            {
                //MOL-152 changed the GarbageFieldCollection to have int paramaater instead of the string
                obsGarbageFields.ServiceOptions = Converter.CastToInt(p_iServiceOptionKey);
                //ENDMOL-152
                obsGarbageFields.SetOrderBy("DisplayOrder", OrderByDirection.Ascending);
                // Fields load in DisplayOrder, which sets the order they are drawn in on the page.
                objResult += obsGarbageFields.Load();
                if (objResult.IsSuccess)
                {
                    // Get the yesLabel id
                    string strDecorator = NullDefault.StringDefault;
                    objResult += GetDecoratorID(m_YESLabel, out strDecorator);

                    // Swap the View (but retain the button state that was chosen)
                    if (objResult.IsSuccess)
                    {
                        // The view name here uses "uccGarbageField" plus the option key. That
                        // keeps it apart from the quantity view for the same option.
                        objResult += SwapView(strDecorator + "uccGarbageField" + p_iServiceOptionKey, base.PagePath + "/MoveInAccountServices.ascx");
                    }

                    // Clear out the UI before loading the controls if swap view successfull
                    if (objResult.IsSuccess)
                    {
                        // Clear out the UI before loading the controls
                        GroupArea gaServices = this.FindControl("gaServices") as GroupArea;
                        if (gaServices != null)
                        {
                            // Clearing before the redraw stops controls from the last option, and
                            // their IDs, from staying in the area.
                            gaServices.Controls.Clear();
                            DynamicGUI dgServices = new DynamicGUI(gaServices);
                            dgServices.SetToDefaultParent();

                            // Iterate through each  garbage field
                            foreach (IGarbageField obrGarbageField in obsGarbageFields)
                            {
                                // Pass the  garbage field in as a parameter and load the quantity field
                                // Only load the  garbage field if it has a Prompt
                                if (obrGarbageField.MoveInPrompt != NullDefault.StringDefault)
                                {
                                    // Each field with a prompt is drawn into the same shared
                                    // DynamicGUI. A field that fails still lets the fields after
                                    // it load.
                                    objResult += LoadGarbageField(obrGarbageField, dgServices, Converter.CastToInt(p_iServiceOptionKey));
                                }
                            }
                        }
                    }
                }
                else
                {
                    objResult += new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Error, "Unable to load GarbageFieldCollection in SwapGarbageField().");
                }
            }
            else
            {
                objResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "GarbageField Collection  component is null in SwapGarbageField().");
            }

            return objResult;

        }

        //MOL-152 Added the LoadAdditionalGarbageTextLinks method
        //MOL-161 Code copied to MoveInAccount V8.0 
        // Purpose - Load additional garbage field items 
        private Result LoadAdditionalGarbageTextLinks(IGarbageField p_objGarbageField, DynamicGUI p_dgGarbageService, int p_iServiceOptionKey, ref int p_iControlIdCount)
        {
            // Draws one extra item group for a garbage field, numbered by p_iControlIdCount, with
            // one template for each item. In each template, the item's link label comes first,
            // then its help links. Which items are links and which are shown as chosen depends on
            // the rows in the quantity table for this slot.
            Result objResult = Result.Success;

            IGarbageItemCollection obsGarbageItem = NewComponent(m_GARBAGEITEMSMoniker, CurrentUser) as IGarbageItemCollection;
            if (obsGarbageItem != null)
            {
                // Items are limited to this field and sorted by DisplayOrder, so each extra group
                // lists them in the same order.
                obsGarbageItem.GarbageField = p_objGarbageField.GarbageFieldKey;
                obsGarbageItem.SetOrderBy("DisplayOrder", OrderByDirection.Ascending);
                objResult += obsGarbageItem.Load();
                if (objResult.IsSuccess)
                {
                    // The group area ID joins the slot number and the field key. For slot 3 and
                    // field 45 it becomes "gaGarbageItemsAdditional345", with no separator between
                    // the two.
                    objResult += p_dgGarbageService.AddGroupArea("gaGarbageItemsAdditional" + p_iControlIdCount + p_objGarbageField.GarbageFieldKey, DynamicGUI.ControlAlignment.Left, true);
                    if (objResult.IsSuccess)
                    {
                        p_dgGarbageService.SetParent("gaGarbageItemsAdditional" + p_iControlIdCount + p_objGarbageField.GarbageFieldKey);
                        foreach (IGarbageItem obrGarbageItem in obsGarbageItem)
                        {
                            // The step below moves the parent into the item's template. Setting it
                            // back to the group area here stops the next item's template from
                            // being nested inside the last one.
                            p_dgGarbageService.SetParent("gaGarbageItemsAdditional" + p_iControlIdCount + p_objGarbageField.GarbageFieldKey);
                            // Each item's template is 730 wide and keyed by the slot and item key,
                            // so the same item gets a new ID in every extra group.
                            objResult += p_dgGarbageService.AddTextTemplate("ttGarbageFieldItemAdditional" + p_iControlIdCount + obrGarbageItem.GarbageItemKey, NullDefault.StringDefault, 730, false);
                            if (objResult.IsSuccess)
                            {
                                p_dgGarbageService.SetParent("ttGarbageFieldItemAdditional" + p_iControlIdCount + obrGarbageItem.GarbageItemKey);
                                int iCounter = NullDefault.IntDefault;
                                // The placeholder text for each item starts again from the
                                // counter's start value. Every help label added below widens it by
                                // one placeholder, just like the field's prompt template.
                                string strID = "{" + iCounter + "}";
                                objResult += p_dgGarbageService.SetTextTemplateText("ttGarbageFieldItemAdditional" + p_iControlIdCount + obrGarbageItem.GarbageItemKey, strID);
                                if (objResult.IsSuccess)
                                {
                                    DataTable dataTable = GetStateValue(m_SVQuantityTable) as DataTable;
                                    if (dataTable != null)
                                    {
                                        // Checks whether any item in this slot has already been
                                        // chosen. The slot is matched by comparing Key with the
                                        // counter as text.
                                        DataRow[] drow = dataTable.Select("FieldKey = " + "'" + p_objGarbageField.GarbageFieldKey + "'" + " AND Selected = " +
                                            "'" + "Y" + "'" + " AND Key = " + "'" + p_iControlIdCount + "'" + " AND FieldType = 'G'");
                                        if (drow.Length > 0)
                                        {
                                            // Checks whether the chosen row for this slot is this
                                            // exact item.
                                            DataRow[] drow1 = dataTable.Select("FieldKey = " + "'" + p_objGarbageField.GarbageFieldKey + "'" + " AND ItemKey = " + "'" + obrGarbageItem.GarbageItemKey + "'" + " AND Key = " + "'" + p_iControlIdCount + "'" + " AND Selected = " + "'" + "Y" + "'" + " AND FieldType = 'G'");

                                            if (drow1.Length > 0)
                                            {
                                                // The chosen item shows its post-increment text as a
                                                // plain label with no click handler.
                                                objResult += p_dgGarbageService.AddLabel("lblGarbageItemAdditional" + "," + p_iControlIdCount + "," + obrGarbageItem.GarbageItemKey + "," + p_objGarbageField.GarbageFieldKey + "," + p_iServiceOptionKey, obrGarbageItem.PostIncrementLinkText, NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Left, false, 0, NullDefault.StringDefault);
                                            }
                                            else
                                            {
                                                // Items not chosen show their increment text and are
                                                // wired to OnClickGarbageItemLink. The label ID
                                                // joins the slot, item key, field key and service
                                                // option with commas.
                                                objResult += p_dgGarbageService.AddLabel("lblGarbageItemAdditional" + "," + p_iControlIdCount + "," + obrGarbageItem.GarbageItemKey + "," + p_objGarbageField.GarbageFieldKey + "," + p_iServiceOptionKey, obrGarbageItem.IncrementLinkText, "OnClickGarbageItemLink", true, DynamicGUI.ControlAlignment.Left, false, 0, NullDefault.StringDefault);
                                            }
                                        }
                                        else
                                        {
                                            // If nothing is chosen yet in this slot, the default
                                            // item is shown as chosen and every other item stays a
                                            // clickable link.
                                            if (obrGarbageItem.IsDefault)
                                            {
                                                objResult += p_dgGarbageService.AddLabel("lblGarbageItemAdditional" + "," + p_iControlIdCount + "," + obrGarbageItem.GarbageItemKey + "," + p_objGarbageField.GarbageFieldKey + "," + p_iServiceOptionKey, obrGarbageItem.PostIncrementLinkText, NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Left, false, 0, NullDefault.StringDefault);
                                            }
                                            else
                                            {
                                                objResult += p_dgGarbageService.AddLabel("lblGarbageItemAdditional" + "," + p_iControlIdCount + "," + obrGarbageItem.GarbageItemKey + "," + p_objGarbageField.GarbageFieldKey + "," + p_iServiceOptionKey, obrGarbageItem.IncrementLinkText, "OnClickGarbageItemLink", true, DynamicGUI.ControlAlignment.Left, false, 0, NullDefault.StringDefault);
                                            }
                                        }
                                    }
                                }

                                // Help links load for each item, even if the link label step
                                // failed, as long as the item's template was created.
                                IGarbageItemHelpCollection obsGarbageItemHelps = NewComponent(m_GARBAGEITEMHELPSMoniker, CurrentUser) as IGarbageItemHelpCollection;
                                if (obsGarbageItemHelps != null)
                                {
                                    obsGarbageItemHelps.GarbageItem = obrGarbageItem.GarbageItemKey;
                                    obsGarbageItemHelps.SetOrderBy("DisplayOrder", OrderByDirection.Ascending);
                                    objResult += obsGarbageItemHelps.Load();
                                    if (objResult.IsSuccess)
                                    {
                                        foreach (IGarbageItemHelp obrGarbageItemHelp in obsGarbageItemHelps)
                                        {
                                            // Each help link adds one placeholder to the item's
                                            // template text before its label is added, so the
                                            // number of slots matches the labels under that
                                            // template.
                                            iCounter++;
                                            strID = strID + " {" + iCounter + "}";
                                            objResult += p_dgGarbageService.SetTextTemplateText("ttGarbageFieldItemAdditional" + p_iControlIdCount + obrGarbageItem.GarbageItemKey, strID);
                                            if (objResult.IsSuccess)
                                            {
                                                objResult += p_dgGarbageService.AddLabel("lblGarbageItemHelpAdditional" + p_iControlIdCount + obrGarbageItemHelp.GarbageItemHelpKey + "_" + obrGarbageItemHelp.KnowledgeBase.KnowledgeBaseKey, "<Font Color = Green>" + obrGarbageItemHelp.HelpLinkText + "</Font>", "OnClickHelpLink", true, DynamicGUI.ControlAlignment.Left, false, 0, NullDefault.StringDefault);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // If the items fail to load, no group area is added for this slot.
                    objResult += new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Error, "Unable to load GarbageItemCollection in LoadAdditionalGarbageTextLinks().");
                }
            }
            else
            {
                objResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "GarbageItem Collection component is null in LoadAdditionalGarbageTextLinks().");
            }


            // The returned result holds the outcome of every label, template and collection load
            // in the group.
            return objResult;
        }
        //End MOL-152 Added the LoadAdditionalGarbageTextLinks method
    }
}
