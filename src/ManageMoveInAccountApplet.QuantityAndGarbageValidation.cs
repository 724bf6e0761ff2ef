/*
 * Validates the quantity and garbage selections a user has gathered during move-in account setup,
 * builds the table those selections are kept in, and adds service-field questions, help links and
 * radio buttons to a DynamicGUI. The selections live in one DataTable in state, created by
 * CreateQuantityDataTable under m_SVQuantityTable, with rows told apart by FieldType 'Q' or 'G'.
 * ValidateQuantityFieldAndItems and ValidateGarbageFieldAndItems follow the same pattern: for each
 * field they load its items, check per-item and per-field minimum and maximum counts, show an
 * error and clear the shared ref flag p_bContinue on the first failing field. DisplayMessage
 * formats a localized resource string into an error box for the field-level checks.
 * LoadServiceField is separate UI building that nests text templates, labels, a group area and
 * radio buttons by repeatedly setting the current DynamicGUI parent.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;

using Welririx.CRM;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Security;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.UI.Web;

namespace Welririx.Billing
{
    /// <summary>
    /// Provides functionality for to create and modify a move in account
    /// </summary>
    public partial class ManageMoveInAccountApplet : ChildVisualApplet
    {
        /// <summary>
        /// Validates the added quantity in QuantityField and QuantityItem
        /// </summary>
        /// <param name="p_dtAddedQuantity">Quantity previously added</param>
        /// <param name="p_objQuantityFields">Quantity Field Collection</param>
        /// <param name="p_objQuantityItems">Quantity Item Collection</param>
        /// <returns>Result object</returns>
        private Result ValidateQuantityFieldAndItems(DataTable p_dtAddedQuantity, IQuantityFieldCollection p_objQuantityFields, IQuantityItemCollection p_objQuantityItems, ref bool p_bContinue)
        {
            Result res = Result.Success;

            // One item collection is reused for every field; its filter and ordering are reset on
            // each pass, so its contents always belong to the current field after Load.
            foreach (IQuantityField objQuantityField in p_objQuantityFields)
            {
                p_objQuantityItems.QuantityField = objQuantityField.QuantityFieldKey;
                p_objQuantityItems.SetOrderBy("DisplayOrder", OrderByDirection.Ascending);
                // Results are accumulated with +=, so a failed load for one field leaves res
                // failed and skips validation for that field and all later ones, since the
                // IsSuccess check sees the combined result.
                res += p_objQuantityItems.Load();
                if (res.IsSuccess)
                {
                    // Fields with no move-in prompt are not validated, and once an earlier field
                    // has cleared p_bContinue nothing more is checked, though items are still
                    // loaded.
                    if (p_bContinue && objQuantityField.MoveInPrompt != NullDefault.StringDefault)
                    {
                        StringBuilder sbMessage = new StringBuilder();
                        StringBuilder sbItem = new StringBuilder();

                        // For EditBox fields this accumulates each item's NumericTotal so the
                        // field-level limits can be checked against the sum rather than a row
                        // count.
                        int nFieldTotal = NullDefault.IntDefault;

                        foreach (IQuantityItem qi in p_objQuantityItems)
                        {
                            // Selects the state rows for this field and item among quantity rows
                            // only; for CheckBox and RadioButton fields the number of matching
                            // rows is the selected count.
                            DataRow[] drQty = p_dtAddedQuantity.Select("FieldKey = '" + Converter.CastToInt(objQuantityField.QuantityFieldKey) + "' AND ItemKey = '" + qi.QuantityItemKey + "' AND FieldType = 'Q'");

                            // Only one minimum error can be raised per item, because the three
                            // prompt types are exclusive. Example: a CheckBox item with minimum 2
                            // and one matching row gives 1 < 2, so the text "1 - 'Title'" and the
                            // limit 2 are passed along with sbMessage.
                            if (objQuantityField.PromptType == MoveInItemPromptType.CheckBox && drQty.Length < qi.MinumumQuantity)
                            {
                                // Display the error
                                res += GetValidationMessage("InvalidQuantityItemMinQty", drQty.Length + " - '" + qi.Title + "'", qi.MinumumQuantity, sbMessage);

                                p_bContinue = false;
                            }
                            else if (objQuantityField.PromptType == MoveInItemPromptType.RadioButton && drQty.Length < qi.MinumumQuantity)
                            {
                                // Display the error
                                res += GetValidationMessage("InvalidQuantityItemMinQty", drQty.Length + " - '" + qi.RadioButtonText + "'", qi.MinumumQuantity, sbMessage);
                                p_bContinue = false;
                            }
                            else if (objQuantityField.PromptType == MoveInItemPromptType.EditBox && Converter.CastToInt(drQty[0]["NumericTotal"]) < qi.MinumumQuantity)
                            {
                                // Display the error
                                res += GetValidationMessage("InvalidQuantityItemMinQty", Converter.CastToInt(drQty[0]["NumericTotal"]) + " - '" + qi.NumericFieldText + "'", qi.MinumumQuantity, sbMessage);
                                p_bContinue = false;
                            }

                            // The maximum checks run independently of the minimum checks, and a
                            // maximum of 0 or less disables the upper limit. Example: maximum 3
                            // and 4 selected rows gives 4 > 3 and an InvalidQuantityItemMaxQty
                            // message.
                            if (objQuantityField.PromptType == MoveInItemPromptType.CheckBox && qi.MaximumQuantity > 0 && drQty.Length > qi.MaximumQuantity)
                            {
                                // Display the error
                                res += GetValidationMessage("InvalidQuantityItemMaxQty", drQty.Length + " - '" + qi.Title + "'", qi.MaximumQuantity, sbMessage);
                                p_bContinue = false;
                            }
                            else if (objQuantityField.PromptType == MoveInItemPromptType.RadioButton && qi.MaximumQuantity > 0 && drQty.Length > qi.MaximumQuantity)
                            {
                                // Display the error
                                res += GetValidationMessage("InvalidQuantityItemMaxQty", drQty.Length + " - '" + qi.RadioButtonText + "'", qi.MaximumQuantity, sbMessage);

                                p_bContinue = false;
                            }
                            else if (objQuantityField.PromptType == MoveInItemPromptType.EditBox && qi.MaximumQuantity > 0 && Converter.CastToInt(drQty[0]["NumericTotal"]) > qi.MaximumQuantity)
                            {
                                // Display the error
                                res += GetValidationMessage("InvalidQuantityItemMaxQty", Converter.CastToInt(drQty[0]["NumericTotal"]) + " - '" + qi.NumericFieldText + "'", qi.MaximumQuantity, sbMessage);
                                p_bContinue = false;
                            }

                            // Builds a per-item summary such as "Title(1)<BR>Other(2)<BR>" that
                            // later becomes the body of a field-level error message.
                            if (objQuantityField.PromptType == MoveInItemPromptType.CheckBox)
                            {
                                sbItem.Append(qi.Title + "(" + drQty.Length + ")");
                            }
                            else if (objQuantityField.PromptType == MoveInItemPromptType.RadioButton)
                            {
                                sbItem.Append(qi.RadioButtonText + "(" + drQty.Length + ")");
                            }
                            else if (objQuantityField.PromptType == MoveInItemPromptType.EditBox)
                            {
                                sbItem.Append(qi.NumericFieldText + "(" + Converter.CastToInt(drQty[0]["NumericTotal"]) + ")");
                                nFieldTotal += Converter.CastToInt(drQty[0]["NumericTotal"]);
                            }
                            // Every item gets its own line break regardless of prompt type.
                            sbItem.AppendFormat("<BR>");
                        }
                        // Display the error
                        if (!p_bContinue)
                        {
                            // All item-level messages gathered in sbMessage for this field are
                            // shown together in one error box, after every item of the field has
                            // been checked.
                            res += this.OpenMessageBox(sbMessage.ToString(), CmdShowMessageBox.MessageBoxType.Error, m_MOVEINACCOUNTPageTitle, NullDefault.StringDefault, null, null);
                            // Leaves the field loop, so no later fields are validated once an item
                            // error has been shown.
                            break;
                        }

                        // Counts all quantity rows for the field across every item, used for
                        // CheckBox and RadioButton field limits.
                        DataRow[] drQuantityField = p_dtAddedQuantity.Select("FieldKey = '" + Converter.CastToInt(objQuantityField.QuantityFieldKey) + "' AND FieldType = 'Q'");
                        // Field-level limits are checked only when the field has at least one
                        // stored row; a field with no rows passes here even if its minimum is
                        // above zero.
                        if (drQuantityField.Length > 0)
                        {
                            if (objQuantityField.PromptType == MoveInItemPromptType.EditBox)
                            {
                                // Example: items with NumericTotal 3 and 4 add 7 onto the starting
                                // total; if that is below the field minimum, the summary gets a
                                // divider line and the total, and DisplayMessage shows it with the
                                // minimum.
                                if (nFieldTotal < objQuantityField.MinimumQuantity)
                                {
                                    // The summary now ends with a divider and the computed total,
                                    // so the message shows both the per-item breakdown and the sum
                                    // being judged.
                                    sbItem.AppendFormat("---------------------------------------------------------<BR>" + nFieldTotal);
                                    res += DisplayMessage("InvalidQuantityFieldMinQty", sbItem.ToString(), objQuantityField.MinimumQuantity);
                                    p_bContinue = false;
                                    break;
                                }
                                
                                // A field maximum of 0 or less means no upper limit. Each field
                                // failure also breaks out of the field loop.
                                if (objQuantityField.MaximumQuantity > 0 && nFieldTotal > objQuantityField.MaximumQuantity)
                                {
                                    sbItem.AppendFormat("---------------------------------------------------------<BR>" + nFieldTotal);
                                    res += DisplayMessage("InvalidQuantityFieldMaxQty", sbItem.ToString(), objQuantityField.MaximumQuantity);
                                    p_bContinue = false;
                                    break;
                                }
                            }
                            else
                            {
                                // For CheckBox and RadioButton fields the field total is the row
                                // count. Example: three selected rows with a field maximum of 2
                                // gives 3 > 2 and InvalidQuantityFieldMaxQty.
                                if (drQuantityField.Length < objQuantityField.MinimumQuantity)
                                {
                                    sbItem.AppendFormat("---------------------------------------------------------<BR>" + drQuantityField.Length);
                                    res += DisplayMessage("InvalidQuantityFieldMinQty", sbItem.ToString(), objQuantityField.MinimumQuantity);
                                    p_bContinue = false;
                                    break;
                                }
                                else if (objQuantityField.MaximumQuantity > 0 && drQuantityField.Length > objQuantityField.MaximumQuantity)
                                {
                                    sbItem.AppendFormat("---------------------------------------------------------<BR>" + drQuantityField.Length);
                                    res += DisplayMessage("InvalidQuantityFieldMaxQty", sbItem.ToString(), objQuantityField.MaximumQuantity);
                                    p_bContinue = false;
                                    break;
                                }
                            }
                        }

                    }
                }

            }
            return res;
        }

        /// <summary>
        /// Displays a message box based on the resource file
        /// </summary>
        /// <param name="p_sMsgID">Msg Id</param>
        /// <param name="p_sService">Display Prompt for the service</param>
        /// <param name="p_MinMaxQty">Max Min Qty to check</param>
        /// <returns>Result object</returns>
        private Result DisplayMessage(string p_sMsgID, string p_sService, int p_MinMaxQty)
        {
            // Returns success without showing anything when no string resources are available.
            Result res = Result.Success;
            if (ServerApplication.Strings != null)
            {
                string sValue = NullDefault.StringDefault;
                // Loads the localized text for the message id by ref into sValue; no format
                // arguments are supplied at this stage.
                res += ServerApplication.Strings.LoadLocalString(ref sValue, this, p_sMsgID, new string[0]);
                // A load failure or empty text turns into an UNABLEToReadResourceFile error
                // instead of an empty message box.
                if (res.IsSuccess && sValue != null && sValue.Length > NullDefault.IntDefault)
                {
                    // The resource text is expected to use {0} for the item summary and {1} for
                    // the minimum or maximum limit.
                    sValue = string.Format(sValue, p_sService, p_MinMaxQty);
                    res += this.OpenMessageBox(sValue, CmdShowMessageBox.MessageBoxType.Error, m_MOVEINACCOUNTPageTitle, NullDefault.StringDefault, null, null);
                }
                else
                {
                    res += new Result(this, ResultCodesApplet.UNABLEToReadResourceFile, ResultSeverity.Error, "Unable to read resource file in DisplayMessage().");
                }
            }
            return res;
        }

        /// <summary>
        /// Validates the garbage field
        /// </summary>
        /// <returns></returns>
        private Result ValidateGarbageField(IAddressService objAddressService, ref bool p_bContinue)
        {
            // Returns success and leaves p_bContinue as it was when the state table or either
            // component is missing, so a missing piece skips validation.
            Result res = Result.Success;

            // Get the datatable from statevalues
            DataTable dtAddedServiceQuantity = GetStateValue(m_SVQuantityTable) as DataTable;
            // The same state table holds both quantity and garbage rows; the garbage validator
            // picks out rows with FieldType 'G'.
            if (dtAddedServiceQuantity != null)
            {
                IGarbageFieldCollection objGarbageFields = NewComponent(m_GARBAGEFIELDMoniker, CurrentUser) as IGarbageFieldCollection;
                {
                    if (objGarbageFields != null)
                    {
                        // Only garbage fields tied to the address service's service options are
                        // loaded, ordered by DisplayOrder.
                        objGarbageFields.ServiceOptions = objAddressService.ServiceOptions.ServiceOptionsKey;
                        objGarbageFields.SetOrderBy("DisplayOrder", OrderByDirection.Ascending);
                        res += objGarbageFields.Load();
                        if (res.IsSuccess)
                        {
                            IGarbageItemCollection gic = NewComponent(m_GARBAGEITEMSMoniker, CurrentUser) as IGarbageItemCollection;
                            if (gic != null)
                            {
                                // The item collection is passed in empty;
                                // ValidateGarbageFieldAndItems sets its field filter and loads it
                                // once for each field.
                                res += this.ValidateGarbageFieldAndItems(dtAddedServiceQuantity, objGarbageFields, gic, ref p_bContinue);
                            }
                        }
                    }
                }
            }
            // The returned result reflects load or validation failures, while p_bContinue carries
            // whether the user may proceed.
            return res;
        }


        /// <summary>
        /// Validates the added garbage in GarbageField and GarbageItem
        /// </summary>
        /// <param name="p_dtAddedGarbage">Garbage previously added</param>
        /// <param name="p_objGarbageFields">Garbage Field Collection</param>
        /// <param name="p_objGarbageItems">Garbage Item Collection</param>
        /// <returns>Result object</returns>
        private Result ValidateGarbageFieldAndItems(DataTable p_dtAddedGarbage, IGarbageFieldCollection p_objGarbageFields, IGarbageItemCollection p_objGarbageItems, ref bool p_bContinue)
        {
            // Mirrors ValidateQuantityFieldAndItems for garbage rows (FieldType 'G'), using
            // Description in place of Title and MinimumQuantity in place of MinumumQuantity.
            Result res = Result.Success;
            foreach (IGarbageField objGarbageField in p_objGarbageFields)
            {
                // Rebinds the shared item collection to the current field before each Load, so the
                // items iterated below belong to this field only.
                p_objGarbageItems.GarbageField = objGarbageField.GarbageFieldKey;
                p_objGarbageItems.SetOrderBy("DisplayOrder", OrderByDirection.Ascending);
                res += p_objGarbageItems.Load();
                if (res.IsSuccess)
                {
                    // Fields without a move-in prompt are skipped, and after any failure that
                    // cleared p_bContinue later fields are not checked.
                    if (p_bContinue && objGarbageField.MoveInPrompt != NullDefault.StringDefault)
                    {
                        StringBuilder sbMessage = new StringBuilder();
                        StringBuilder sbItem = new StringBuilder();

                        int nFieldTotal = NullDefault.IntDefault;

                        foreach (IGarbageItem gi in p_objGarbageItems)
                        {
                            // Matching rows for this garbage field and item; their count is the
                            // selection count for CheckBox and RadioButton prompts.
                            DataRow[] drGarbage = p_dtAddedGarbage.Select("FieldKey = '" + Converter.CastToInt(objGarbageField.GarbageFieldKey) + "' AND ItemKey = '" + gi.GarbageItemKey + "' AND FieldType = 'G'");

                            // One minimum error at most per item. Example: minimum 1 and no
                            // matching CheckBox rows gives 0 < 1 and InvalidGarbageItemMinQty with
                            // "0 - 'Description'".
                            if (objGarbageField.PromptType == MoveInItemPromptType.CheckBox && drGarbage.Length < gi.MinimumQuantity)
                            {
                                // Display the error
                                res += GetValidationMessage("InvalidGarbageItemMinQty", drGarbage.Length + " - '" + gi.Description + "'", gi.MinimumQuantity, sbMessage);

                                p_bContinue = false;
                            }
                            else if (objGarbageField.PromptType == MoveInItemPromptType.RadioButton && drGarbage.Length < gi.MinimumQuantity)
                            {
                                // Display the error
                                res += GetValidationMessage("InvalidGarbageItemMinQty", drGarbage.Length + " - '" + gi.RadioButtonText + "'", gi.MinimumQuantity, sbMessage);
                                p_bContinue = false;
                            }
                            else if (objGarbageField.PromptType == MoveInItemPromptType.EditBox && Converter.CastToInt(drGarbage[0]["NumericTotal"]) < gi.MinimumQuantity)
                            {
                                // Display the error
                                res += GetValidationMessage("InvalidGarbageItemMinQty", Converter.CastToInt(drGarbage[0]["NumericTotal"]) + " - '" + gi.NumericFieldText + "'", gi.MinimumQuantity, sbMessage);
                                p_bContinue = false;
                            }

                            // Maximum checks are separate from the minimum checks, and a maximum
                            // of 0 or less means no limit, so one item can add both a minimum and
                            // a maximum message.
                            if (objGarbageField.PromptType == MoveInItemPromptType.CheckBox && gi.MaximumQuantity > 0 && drGarbage.Length > gi.MaximumQuantity)
                            {
                                // Display the error
                                res += GetValidationMessage("InvalidGarbageItemMaxQty", drGarbage.Length + " - '" + gi.Description + "'", gi.MaximumQuantity, sbMessage);
                                p_bContinue = false;
                            }
                            else if (objGarbageField.PromptType == MoveInItemPromptType.RadioButton && gi.MaximumQuantity > 0 && drGarbage.Length > gi.MaximumQuantity)
                            {
                                // Display the error
                                res += GetValidationMessage("InvalidGarbageItemMaxQty", drGarbage.Length + " - '" + gi.RadioButtonText + "'", gi.MaximumQuantity, sbMessage);

                                p_bContinue = false;
                            }
                            else if (objGarbageField.PromptType == MoveInItemPromptType.EditBox && gi.MaximumQuantity > 0 && Converter.CastToInt(drGarbage[0]["NumericTotal"]) > gi.MaximumQuantity)
                            {
                                // Display the error
                                res += GetValidationMessage("InvalidGarbageItemMaxQty", Converter.CastToInt(drGarbage[0]["NumericTotal"]) + " - '" + gi.NumericFieldText + "'", gi.MaximumQuantity, sbMessage);
                                p_bContinue = false;
                            }

                            // Summary lines take the form "Label(count)" and are joined with <BR>
                            // for the field-level message.
                            if (objGarbageField.PromptType == MoveInItemPromptType.CheckBox)
                            {
                                sbItem.Append(gi.Description + "(" + drGarbage.Length + ")");
                            }
                            else if (objGarbageField.PromptType == MoveInItemPromptType.RadioButton)
                            {
                                sbItem.Append(gi.RadioButtonText + "(" + drGarbage.Length + ")");
                            }
                            else if (objGarbageField.PromptType == MoveInItemPromptType.EditBox)
                            {
                                sbItem.Append(gi.NumericFieldText + "(" + Converter.CastToInt(drGarbage[0]["NumericTotal"]) + ")");
                                nFieldTotal += Converter.CastToInt(drGarbage[0]["NumericTotal"]);
                            }
                            sbItem.AppendFormat("<BR>");
                        }
                        // Display the error
                        if (!p_bContinue)
                        {
                            // Shows every item-level message gathered for this field in one error
                            // box, then stops checking further fields.
                            res += this.OpenMessageBox(sbMessage.ToString(), CmdShowMessageBox.MessageBoxType.Error, m_MOVEINACCOUNTPageTitle, NullDefault.StringDefault, null, null);
                            break;
                        }

                        // Unlike the quantity version, the field-level limits here are checked
                        // even when the field has no stored rows, so an empty field with a
                        // positive minimum fails.
                        DataRow[] drGarbageField = p_dtAddedGarbage.Select("FieldKey = '" + Converter.CastToInt(objGarbageField.GarbageFieldKey) + "' AND FieldType = 'G'");
                        // EditBox fields are judged on the summed NumericTotal, the other prompt
                        // types on the row count for the whole field.
                        if (objGarbageField.PromptType == MoveInItemPromptType.EditBox)
                        {
                            if (nFieldTotal < objGarbageField.MinimumQuantity)
                            {
                                sbItem.AppendFormat("---------------------------------------------------------<BR>" + nFieldTotal);
                                res += DisplayMessage("InvalidGarbageFieldMinQty", sbItem.ToString(), objGarbageField.MinimumQuantity);
                                p_bContinue = false;
                                break;
                            }

                            if (objGarbageField.MaximumQuantity > 0 && nFieldTotal > objGarbageField.MaximumQuantity)
                            {
                                sbItem.AppendFormat("---------------------------------------------------------<BR>" + nFieldTotal);
                                res += DisplayMessage("InvalidGarbageFieldMaxQty", sbItem.ToString(), objGarbageField.MaximumQuantity);
                                p_bContinue = false;
                                break;
                            }
                        }
                        else
                        {
                            // Example: a field minimum of 2 with one selected row gives 1 < 2, so
                            // the summary ends with a divider and 1, and InvalidGarbageFieldMinQty
                            // is shown with limit 2.
                            if (drGarbageField.Length < objGarbageField.MinimumQuantity)
                            {
                                sbItem.AppendFormat("---------------------------------------------------------<BR>" + drGarbageField.Length);
                                res += DisplayMessage("InvalidGarbageFieldMinQty", sbItem.ToString(), objGarbageField.MinimumQuantity);
                                p_bContinue = false;
                                break;
                            }
                            else if (objGarbageField.MaximumQuantity > 0 && drGarbageField.Length > objGarbageField.MaximumQuantity)
                            {
                                sbItem.AppendFormat("---------------------------------------------------------<BR>" + drGarbageField.Length);
                                res += DisplayMessage("InvalidGarbageFieldMaxQty", sbItem.ToString(), objGarbageField.MaximumQuantity);
                                p_bContinue = false;
                                break;
                            }
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Dynamically creates the datatable schema that stores the quanity previously added in it
        /// </summary>
        /// <returns>Result object</returns>
        private Result CreateQuantityDataTable()
        {
            // A call stores a new, empty table in state; the validators in this class read it back
            // through m_SVQuantityTable.
            Result res = Result.Success;

            try
            {
                // Rows for quantity and garbage selections share this one schema and are told
                // apart by the FieldType column.
                DataTable dtAddedServiceQuantity = new DataTable();
                dtAddedServiceQuantity.Columns.Add(new DataColumn("FieldKey", typeof(int)));
                dtAddedServiceQuantity.Columns.Add(new DataColumn("ItemKey", typeof(int)));
                // FieldType holds 'Q' or 'G' in the rows the validators select; FieldKey and
                // ItemKey identify the field and item.
                dtAddedServiceQuantity.Columns.Add(new DataColumn("FieldType", typeof(char)));
                dtAddedServiceQuantity.Columns.Add(new DataColumn("Increment", typeof(char)));
                dtAddedServiceQuantity.Columns.Add(new DataColumn("Selected", typeof(char)));
                dtAddedServiceQuantity.Columns.Add(new DataColumn("Key", typeof(int)));
                // NumericTotal is what EditBox validation reads; CheckBox and RadioButton
                // validation only counts rows.
                dtAddedServiceQuantity.Columns.Add(new DataColumn("NumericTotal", typeof(int)));
                dtAddedServiceQuantity.Columns.Add(new DataColumn("EditBoxId", typeof(string)));

                // The table goes into applet state so it can be read back by later steps through
                // GetStateValue.
                SaveStateValue(m_SVQuantityTable, dtAddedServiceQuantity);
            }
            catch
            {
                // Any exception while building or saving the schema becomes a FAILEDOperation
                // error result rather than propagating.
                res += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "Error while generating datatable schema CreateQuantityDataTable().");
            }
            return res;
        }

        /// <summary>
        /// Loads the provided service field in the Dynagui
        /// </summary>
        /// <param name="p_objServiceField">Service Field object in the Service Field Object Collection</param>
        /// <param name="p_dgProvidedServices">DynaGUI object</param>
        /// <returns></returns>
        private Result LoadServiceField(IServiceField p_objServiceField, DynamicGUI p_dgProvidedServices, string p_sParentid)
        {
            // nIndex and sTextTemplate track the placeholder list of the text template currently
            // being filled, and both are reset when the radio button help templates are built.
            Result res = Result.Success;
            int nIndex = NullDefault.IntDefault;
            string sTextTemplate = NullDefault.StringDefault;
            // Every control added from here on goes under p_sParentid until SetParent is called
            // again, which is why the method keeps switching parents.
            p_dgProvidedServices.SetParent(p_sParentid);
            // Add textTemplat to show the provided service question and help link
            res += p_dgProvidedServices.AddTextTemplate("ttServiceField" + p_objServiceField.ServiceFieldKey, NullDefault.StringDefault, 750, DynamicGUI.ControlAlignment.Center, true);
            // The question template is filled only when it was added; later failures also stop the
            // radio button section below.
            if (res.IsSuccess)
            {
                // Labels added next go inside the question template, which holds one " {n}"
                // placeholder per label beneath it, in order.
                p_dgProvidedServices.SetParent("ttServiceField" + p_objServiceField.ServiceFieldKey);
                // Starts the template text with " {" + nIndex + "}" for the question label; each
                // help link below appends the next index.
                sTextTemplate += " {" + nIndex + "}";
                res += p_dgProvidedServices.SetTextTemplateText("ttServiceField" + p_objServiceField.ServiceFieldKey, sTextTemplate);
                if (res.IsSuccess)
                {
                    // Add label control to the ttServiceField + p_objServiceField.ServiceFieldKey textTemplat
                    res += p_dgProvidedServices.AddLabel("lblServiceField" + p_objServiceField.ServiceFieldKey, p_objServiceField.MoveInPrompt, NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Left, false, 0, "MoveInPrompt Question for ServiceField", true);
                    if (res.IsSuccess)
                    {
                        // Check if the ServiceFieldHelp is not empty
                        IServiceFieldHelpCollection sfhc = NewComponent(m_SERVICEFIELDHELPSMoniker, CurrentUser) as IServiceFieldHelpCollection;
                        // A missing help collection component adds a NULLComponent error, which
                        // also keeps the radio button section from running.
                        if (sfhc != null)
                        {
                            // Loads only the help entries of this service field, in DisplayOrder,
                            // so the links appear in that order after the question.
                            sfhc.ServiceField = p_objServiceField.ServiceFieldKey;
                            sfhc.SetOrderBy("DisplayOrder", OrderByDirection.Ascending);
                            res += sfhc.Load();
                            // No help entries means the template keeps a single placeholder for
                            // the question label.
                            if (res.IsSuccess && sfhc.Count > 0)
                            {
                                foreach (IServiceFieldHelp sfh in sfhc)
                                {
                                    // The index is raised before appending, so with two help links
                                    // the template text becomes " {0} {1} {2}" when counting from
                                    // 0.
                                    nIndex = nIndex + 1;
    
                                    // Add services field help link to the ttServiceField
                                    sTextTemplate += " {" + nIndex + "}";
                                    // The template text is rewritten on each pass so it always has
                                    // as many placeholders as labels added so far; the help label
                                    // id joins the help key and knowledge base key with an
                                    // underscore.
                                    res += p_dgProvidedServices.SetTextTemplateText("ttServiceField" + p_objServiceField.ServiceFieldKey, sTextTemplate);
                                    // Add label control to the provided service field help link
                                    res += p_dgProvidedServices.AddLabel("lblServiceFieldHelp" + Converter.CastToString(sfh.ServiceFieldHelpKey) + "_" + sfh.KnowledgeBase.KnowledgeBaseKey, "<Font Color = Green>" + sfh.HelpLinkText + "</Font>", "OnClickHelpLink", true, DynamicGUI.ControlAlignment.Left, false, 0, "Service Field Help Link", true);
                                }
                            }
                        }
                        else
                        {
                            res += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "ServiceFieldHelp Collection component is null in LoadServiceField().");
                        }
                    }

                }
            }

            // The radio button section runs only when everything above succeeded.
            if (res.IsSuccess)
            {
                // Check if the ServiceFieldRBOption is not empty
                IServiceFieldRBOptionCollection sfrbc = NewComponent(m_SERVICEFIELDRBOPTIONSMoniker, CurrentUser) as IServiceFieldRBOptionCollection; 
                // A missing radio button option component adds a NULLComponent error; a missing
                // help component for an option is reported the same way below.
                if (sfrbc != null)
                {
                    // A separate result is used for the load, so "no data found" just skips the
                    // radio buttons without marking res as failed.
                    Result resultFound = Result.Success;
                    sfrbc.ServiceField = p_objServiceField.ServiceFieldKey;
                    sfrbc.SetOrderBy("DisplayOrder", OrderByDirection.Ascending);
                    resultFound += sfrbc.Load();
                    // A group area is created only when the field has radio button options; it is
                    // placed under the original parent, not inside the question template.
                    if (resultFound.IsSuccess && !resultFound.IsNoDataFound)
                    {
                        // When RBOption exists create a group area to display the radiobutton , default to provided service parent
                        p_dgProvidedServices.SetParent(p_sParentid);

                        // The group area id is keyed by the service field so each option's radio
                        // button can be placed in it.
                        res += p_dgProvidedServices.AddGroupArea("gaServiceField" + p_objServiceField.ServiceFieldKey, DynamicGUI.ControlAlignment.Center, true);
                        if (res.IsSuccess)
                        {
                            // Each option gets one radio button, a help collection and possibly
                            // one help template.
                            foreach (IServiceFieldRBOption sfrb in sfrbc)
                            {
                                // Create radiobutton for each of the RBOption on the same row
                                p_dgProvidedServices.SetParent("gaServiceField" + p_objServiceField.ServiceFieldKey);
                                // Width is computed from the option text: "Yes" gives 3 * 8 + 15 =
                                // 39. All options of one field share a group name built from the
                                // field key, so they act as a single radio group.
                                res += p_dgProvidedServices.AddRadioButton("rbServiceField" + sfrb.ServiceFieldRBOptionKey, sfrb.OptionText, (sfrb.OptionText.Length * 8 + 15), sfrb.IsDefault, NullDefault.StringDefault, "ServiceField1RBOption" + p_objServiceField.ServiceFieldKey, DynamicGUI.ControlAlignment.Left, true);
                                if (res.IsSuccess)
                                {
                                    // Check if the ServiceFieldRBOptionHelp is not empty
                                    IServiceFieldRBOptionHelpCollection sfrboc = NewComponent(m_SERVICEFIELDRBOPTIONHELPSMoniker, CurrentUser) as IServiceFieldRBOptionHelpCollection;
                                    if (sfrboc != null)
                                    
                                    {
                                        // As above, a separate result keeps an option without help
                                        // entries from failing res.
                                        Result resultRboFound = Result.Success;
                                        sfrboc.ServiceFieldRBOption = sfrb.ServiceFieldRBOptionKey;
                                        sfrboc.SetOrderBy("DisplayOrder", OrderByDirection.Ascending);
                                        resultRboFound += sfrboc.Load();
                                        // A help template is created only for options that have
                                        // help entries; it is added under the group area, since
                                        // the parent was set there for this option's radio button.
                                        if (resultRboFound.IsSuccess && !resultRboFound.IsNoDataFound)
                                        {
                                            // Create TextTemplate to group multiple help links
                                            res += p_dgProvidedServices.AddTextTemplate("ttServiceFieldRBOption" + sfrb.ServiceFieldRBOptionKey, NullDefault.StringDefault, 380, DynamicGUI.ControlAlignment.Right, false);
                                            if (res.IsSuccess)
                                            {
                                                // Add radiobutton help link i.e. help links for the RBOption selected 
                                                p_dgProvidedServices.SetParent("ttServiceFieldRBOption" + sfrb.ServiceFieldRBOptionKey);
                                                // Placeholder text and index start again for this
                                                // option's own template, independent of the question
                                                // template above.
                                                sTextTemplate = NullDefault.StringDefault;
                                                nIndex = NullDefault.IntDefault;
                                                foreach (IServiceFieldRBOptionHelp sfrbo in sfrboc)
                                                {
                                                    // Here the placeholder is appended before the index
                                                    // is raised, so successive links get consecutive
                                                    // indices starting from the reset value.
                                                    sTextTemplate += " {" + nIndex + "}";
                                                    res += p_dgProvidedServices.SetTextTemplateText("ttServiceFieldRBOption" + sfrb.ServiceFieldRBOptionKey, sTextTemplate);
                                                    // Add label control to the provided radiobutton help link
                                                    res += p_dgProvidedServices.AddLabel("lblServiceFieldRBOptionHelp" + Converter.CastToString(sfrbo.ServiceFieldRBOptionHelpKey) + "_" + sfrbo.KnowledgeBase.KnowledgeBaseKey, "<Font Color = Green>" + sfrbo.HelpLinkText + "</Font>", "OnClickHelpLink", true, DynamicGUI.ControlAlignment.Left, false, 0, "Service Field Radio Button Help Link", true);

                                                    // After this loop the parent is still the option's
                                                    // help template; the next iteration's SetParent
                                                    // returns to the group area before adding the next
                                                    // radio button.
                                                    nIndex++;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Reports that the help component for this radio button
                                        // option could not be created.
                                        res += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "ServiceFieldRBOptionHelp Collection component is null in LoadServiceField().");
                                    }
                                }

                            }
                        }
                    }

                }
                else
                {
                    // Reports that the radio button option component could not be created; the
                    // field keeps its question and help links.
                    res += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "ServiceFieldRBOption Collection component is null in LoadServiceField().");
                }
            }
            // The result gathers errors from every DynamicGUI call and component load, so one
            // failed step makes the whole field load fail.
            return res;
        }
    }

}
