/*
 * Builds radio-button groups with help-link labels on a DynamicGUI for a quantity field, an
 * additional quantity field or a garbage field. Each method loads the field's items sorted by
 * DisplayOrder, adds a group area, and then, for each item, adds a radio button and a text
 * template that holds that item's help labels. A radio button's checked state comes from the
 * DataTable stored under m_SVQuantityTable, matched on field key, control count and field type, or
 * else from the item's IsDefault flag. The DynamicGUI's current parent decides where each new
 * control is nested, so the SetToDefaultParent and SetParent calls must come before the controls
 * they place. Load and add results are summed into levelResult, which is returned.
 */
using System.Data;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Billing {
    /// <summary>
    /// Start new service or use existing one
    /// </summary>
    public partial class ManageMoveInAccountApplet : ChildVisualApplet {
		#region Private Methods
		/// <summary>
		/// Loads RadioButtonList for Quantity Items
		/// </summary>
		/// <param name="p_objQuantityField">QuantityField</param>
		/// <param name="p_dgQuantityService">DynamicGUI object</param>
		/// <param name="p_iServiceOptionKey">ServiceOption key</param>
		/// <param name="p_iControlIdCount">int controlIdCount</param>
		/// <returns>Result</returns>
		private Result LoadQuantityRadioLinks(IQuantityField p_objQuantityField, DynamicGUI p_dgQuantityService, int p_iServiceOptionKey, int p_iControlIdCount) {
			Result levelResult = Result.Success;
			// NewComponent builds the collection from its moniker; the as-cast yields null if the
			// component is not an IQuantityItemCollection, which sends control to the
			// NULLComponent error at the end.
			IQuantityItemCollection objQuantityItems = NewComponent(m_QUANTITYITEMSMoniker, CurrentUser) as IQuantityItemCollection;
			if (objQuantityItems != null) {
				// Limits the load to items of this field; the filter and sort order must be set
				// before Load is called.
				objQuantityItems.QuantityField = p_objQuantityField.QuantityFieldKey;

				objQuantityItems.SetOrderBy("DisplayOrder", OrderByDirection.Ascending);

				levelResult += objQuantityItems.Load();
				// Nothing is drawn when the load fails or finds no items, so a field with no items
				// gets no empty group area.
				if (levelResult.IsSuccess && !levelResult.IsNoDataFound) {
					p_dgQuantityService.SetToDefaultParent();
					// The group area id is "gaQuantityItems" plus the field key, so a field key of
					// 12 gives "gaQuantityItems12"; it is marked with SetParent just below.
					levelResult += p_dgQuantityService.AddGroupArea("gaQuantityItems" + p_objQuantityField.QuantityFieldKey, DynamicGUI.ControlAlignment.None, true);
					if (levelResult.IsSuccess) {
						p_dgQuantityService.SetParent("gaQuantityItems" + p_objQuantityField.QuantityFieldKey);
						foreach (IQuantityItem objQuantityItem in objQuantityItems) {
							// The parent is reset on each pass because the help section further
							// down makes the item's text template the parent; without this, the
							// next radio button would be nested inside the previous item's
							// template.
							p_dgQuantityService.SetParent("gaQuantityItems" + p_objQuantityField.QuantityFieldKey);

							//
							//if the quantity items on the service order is the same as the default quantity items, then mark the default  as default.																	
							//
							DataTable dtTable = GetStateValue(m_SVQuantityTable) as DataTable;
							if (dtTable != null) {
								// The first query asks whether any item of this field is already
								// marked Selected 'Y' for this control count, with FieldType 'Q'
								// for quantity rows. Key values are placed in quotes inside the
								// filter expression.
								DataRow[] dtMatch = dtTable.Select("FieldKey = '" + p_objQuantityField.QuantityFieldKey + "' AND Key = '" + p_iControlIdCount + "' AND Selected = 'Y' AND FieldType = 'Q'");
								if (dtMatch.Length > 0) {
									// The second query narrows the first one to this item, so at
									// most the items saved as selected come back checked.
									DataRow[] dtMatch1 = dtTable.Select("FieldKey = '" + p_objQuantityField.QuantityFieldKey + "' AND ItemKey = '" + objQuantityItem.QuantityItemKey + "' AND Key = '" + p_iControlIdCount + "' AND Selected = 'Y' AND FieldType = 'Q'");
									if (dtMatch1.Length > 0) {
										// The control id joins prefix, control count, item key and
										// field key with commas. For count 3, item 45 and field 12
										// this gives "rbQuantityItem,3,45,12". The width is the
										// text length times 8 plus 35, so "Two" gets 3*8+35 = 59.
										// Every item of the field passes the same
										// "QuantityItem"+field-key name.
										levelResult += p_dgQuantityService.AddRadioButton("rbQuantityItem," + p_iControlIdCount + "," + objQuantityItem.QuantityItemKey + "," + p_objQuantityField.QuantityFieldKey, objQuantityItem.RadioButtonText, (((objQuantityItem.RadioButtonText.Length) * 8) + 35), true, "OnQuantityRadioSelectRule", "QuantityItem" + p_objQuantityField.QuantityFieldKey, DynamicGUI.ControlAlignment.Horizontal, true);
									}
									else {
										// A saved selection exists, but for another item, so this
										// one is left unchecked even if IsDefault is set; the
										// saved choice overrides the default.
										levelResult += p_dgQuantityService.AddRadioButton("rbQuantityItem," + p_iControlIdCount + "," + objQuantityItem.QuantityItemKey + "," + p_objQuantityField.QuantityFieldKey, objQuantityItem.RadioButtonText, (((objQuantityItem.RadioButtonText.Length) * 8) + 35), false, "OnQuantityRadioSelectRule", "QuantityItem" + p_objQuantityField.QuantityFieldKey, DynamicGUI.ControlAlignment.Horizontal, true);
									}
								}
								else if (objQuantityItem.IsDefault) {
									// There is no saved selection for this field and count, so the
									// item's own IsDefault flag sets the checked state.
									levelResult += p_dgQuantityService.AddRadioButton("rbQuantityItem," + p_iControlIdCount + "," + objQuantityItem.QuantityItemKey + "," + p_objQuantityField.QuantityFieldKey, objQuantityItem.RadioButtonText, (((objQuantityItem.RadioButtonText.Length) * 8) + 35), true, "OnQuantityRadioSelectRule", "QuantityItem" + p_objQuantityField.QuantityFieldKey, DynamicGUI.ControlAlignment.Horizontal, true);
								}
								else {
									levelResult += p_dgQuantityService.AddRadioButton("rbQuantityItem," + p_iControlIdCount + "," + objQuantityItem.QuantityItemKey + "," + p_objQuantityField.QuantityFieldKey, objQuantityItem.RadioButtonText, (((objQuantityItem.RadioButtonText.Length) * 8) + 35), false, "OnQuantityRadioSelectRule", "QuantityItem" + p_objQuantityField.QuantityFieldKey, DynamicGUI.ControlAlignment.Horizontal, true);
								}

							}
							//
							// Load QuantityItemHelp for each Quantity item
							//
							IQuantityItemHelpCollection objQuantityItemHelps = NewComponent(m_QUANTITYITEMHELPSMoniker, CurrentUser) as IQuantityItemHelpCollection;
							if (objQuantityItemHelps != null) {
								objQuantityItemHelps.QuantityItem = objQuantityItem.QuantityItemKey;

								objQuantityItemHelps.SetOrderBy("DisplayOrder", OrderByDirection.Ascending);

								levelResult += objQuantityItemHelps.Load();
								// levelResult holds the sum of all earlier steps, so an earlier
								// failure also skips the help templates of this item and the items
								// after it.
								if (levelResult.IsSuccess) {
									// The template is 380 wide and stacked vertically under the
									// radio button; it becomes the parent of the help labels added
									// below.
									levelResult += p_dgQuantityService.AddTextTemplate("ttQuantityFieldItem" + objQuantityItem.QuantityItemKey, NullDefault.StringDefault, 380, DynamicGUI.ControlAlignment.Vertical, false);
									p_dgQuantityService.SetParent("ttQuantityFieldItem" + objQuantityItem.QuantityItemKey);

									int iQuantityItemHelpCount = NullDefault.IntDefault;
									// Placeholders are numbered upward from
									// NullDefault.IntDefault. The template text is reset before
									// each label so that it always has as many placeholders as
									// there are labels, counting the one about to be added.
									// Starting from 0, three helps give "{0}", then "{0} {1}",
									// then "{0} {1} {2}".
									string sQuantityItemHelpTemplate = "{" + iQuantityItemHelpCount + "}";
									foreach (IQuantityItemHelp objQuantityItemHelp in objQuantityItemHelps) {
										p_dgQuantityService.SetTextTemplateText("ttQuantityFieldItem" + objQuantityItem.QuantityItemKey, sQuantityItemHelpTemplate);
										// The label id joins the help key and knowledge-base key
										// with an underscore. The text is wrapped in green font
										// markup, and OnClickHelpLink is named as its click
										// handler.
										levelResult += p_dgQuantityService.AddLabel("lblQuantityItemHelp" + objQuantityItemHelp.QuantityItemHelpKey + "_" + objQuantityItemHelp.KnowledgeBase.KnowledgeBaseKey, "<Font Color = Green>" + objQuantityItemHelp.HelpLinkText + "</Font>", "OnClickHelpLink", true, DynamicGUI.ControlAlignment.Horizontal, false, 0, NullDefault.StringDefault, true);
										iQuantityItemHelpCount = iQuantityItemHelpCount + 1;
										sQuantityItemHelpTemplate = sQuantityItemHelpTemplate + " {" + iQuantityItemHelpCount + "}";
									}
								}
							}
							else {
								// A missing help component adds an error, but the loop goes on to
								// the next item.
								levelResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "QuantityItemHelp Collection component is null in LoadQuantityRadioLinks().");
							}
						}
					}
				}
			}
			else {
				// A missing item collection component is reported as an error result; no controls
				// are added.
				levelResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "QuantityItem Collection component is null in LoadQuantityRadioLinks().");
			}
			// The combined result is returned to the caller; controls added before a failure stay
			// on the DynamicGUI.
			return levelResult;
		}

		/// <summary>
		/// Loads RadioButtonList for Additional Quantity Items
		/// </summary>
		/// <param name="p_objQuantityField">QuantityField</param>
		/// <param name="p_dgQuantityService">DynamicGUI object</param>
		/// <param name="p_iServiceOptionKey">ServiceOption key</param>
		/// <param name="p_iControlIdCount">int controlIdCount</param>
		/// <returns>Result</returns>
		private Result LoadAdditionalQuantityRadioLinks(IQuantityField p_objQuantityField, DynamicGUI p_dgQuantityService, int p_iServiceOptionKey, int p_iControlIdCount) {
			// Works like LoadQuantityRadioLinks, except that every id and the radio group name
			// also contain p_iControlIdCount, so several additional groups for the same field can
			// sit on one DynamicGUI. Button widths use +15 instead of +35.
			Result levelResult = Result.Success;
			IQuantityItemCollection objQuantityItems = NewComponent(m_QUANTITYITEMSMoniker, CurrentUser) as IQuantityItemCollection;
			if (objQuantityItems != null) {
				objQuantityItems.QuantityField = p_objQuantityField.QuantityFieldKey;

				objQuantityItems.SetOrderBy("DisplayOrder", OrderByDirection.Ascending);

				levelResult += objQuantityItems.Load();
				// Only IsSuccess is tested here and not IsNoDataFound, so whether an empty field
				// still gets a group area depends on how Load reports that it found no rows.
				if (levelResult.IsSuccess) {
					p_dgQuantityService.SetToDefaultParent();
					// The control count and field key are joined with no separator, so count 3 and
					// field 12 give "gaQuantityItemsAdditional312".
					levelResult += p_dgQuantityService.AddGroupArea("gaQuantityItemsAdditional" + p_iControlIdCount + p_objQuantityField.QuantityFieldKey, DynamicGUI.ControlAlignment.None, true);
					if (levelResult.IsSuccess) {
						p_dgQuantityService.SetParent("gaQuantityItemsAdditional" + p_iControlIdCount + p_objQuantityField.QuantityFieldKey);
						foreach (IQuantityItem objQuantityItem in objQuantityItems) {
							// This reset has the same reason as in the quantity method: each
							// item's help template becomes the parent, so the group area must be
							// restored before the next radio button.
							p_dgQuantityService.SetParent("gaQuantityItemsAdditional" + p_iControlIdCount + p_objQuantityField.QuantityFieldKey);

							//
							//if the quantity items on the service order is the same as the default quantity items, then mark the default  as default.																	
							//
							DataTable dtTable = GetStateValue(m_SVQuantityTable) as DataTable;
							if (dtTable != null) {
								// The saved-selection lookup matches the quantity method's, using
								// FieldType 'Q', so additional quantity selections are read from
								// the same rows and told apart only by the Key column.
								DataRow[] dtMatch = dtTable.Select("FieldKey = '" + p_objQuantityField.QuantityFieldKey + "' AND Key = '" + p_iControlIdCount + "' AND Selected = 'Y' AND FieldType = 'Q'");
								if (dtMatch.Length > 0) {
									DataRow[] dtMatch1 = dtTable.Select("FieldKey = '" + p_objQuantityField.QuantityFieldKey + "' AND ItemKey = '" + objQuantityItem.QuantityItemKey + "' AND Key = '" + p_iControlIdCount + "' AND Selected = 'Y' AND FieldType = 'Q'");
									if (dtMatch1.Length > 0) {
										// For count 3, item 45 and field 12 the id is
										// "rbQuantityItemAdditional,3,45,12". The group name is
										// "QuantityItemAdditional3,12", so each control count gets
										// its own group. The width for "Two" is 3*8+15 = 39.
										levelResult += p_dgQuantityService.AddRadioButton("rbQuantityItemAdditional," + p_iControlIdCount + "," + objQuantityItem.QuantityItemKey + "," + p_objQuantityField.QuantityFieldKey, objQuantityItem.RadioButtonText, (((objQuantityItem.RadioButtonText.Length) * 8) + 15), true, "OnQuantityRadioSelectRule", "QuantityItemAdditional" + p_iControlIdCount + "," + p_objQuantityField.QuantityFieldKey, DynamicGUI.ControlAlignment.Horizontal, true);
									}
									else {
										levelResult += p_dgQuantityService.AddRadioButton("rbQuantityItemAdditional," + p_iControlIdCount + "," + objQuantityItem.QuantityItemKey + "," + p_objQuantityField.QuantityFieldKey, objQuantityItem.RadioButtonText, (((objQuantityItem.RadioButtonText.Length) * 8) + 15), false, "OnQuantityRadioSelectRule", "QuantityItemAdditional" + p_iControlIdCount + "," + p_objQuantityField.QuantityFieldKey, DynamicGUI.ControlAlignment.Horizontal, true);
									}
								}
								else if (objQuantityItem.IsDefault) {
									// With no saved selection for this field and count, the item's
									// IsDefault flag decides the checked state.
									levelResult += p_dgQuantityService.AddRadioButton("rbQuantityItemAdditional," + p_iControlIdCount + "," + objQuantityItem.QuantityItemKey + "," + p_objQuantityField.QuantityFieldKey, objQuantityItem.RadioButtonText, (((objQuantityItem.RadioButtonText.Length) * 8) + 15), true, "OnQuantityRadioSelectRule", "QuantityItemAdditional" + p_iControlIdCount + "," + p_objQuantityField.QuantityFieldKey, DynamicGUI.ControlAlignment.Horizontal, true);
								}
								else {
									levelResult += p_dgQuantityService.AddRadioButton("rbQuantityItemAdditional," + p_iControlIdCount + "," + objQuantityItem.QuantityItemKey + "," + p_objQuantityField.QuantityFieldKey, objQuantityItem.RadioButtonText, (((objQuantityItem.RadioButtonText.Length) * 8) + 15), false, "OnQuantityRadioSelectRule", "QuantityItemAdditional" + p_iControlIdCount + "," + p_objQuantityField.QuantityFieldKey, DynamicGUI.ControlAlignment.Horizontal, true);
								}

							}
							//
							// Load QuantityItemHelp for each Quantity item
							//
							IQuantityItemHelpCollection objQuantityItemHelps = NewComponent(m_QUANTITYITEMHELPSMoniker, CurrentUser) as IQuantityItemHelpCollection;
							if (objQuantityItemHelps != null) {
								objQuantityItemHelps.QuantityItem = objQuantityItem.QuantityItemKey;

								objQuantityItemHelps.SetOrderBy("DisplayOrder", OrderByDirection.Ascending);

								levelResult += objQuantityItemHelps.Load();
								if (levelResult.IsSuccess) {
									// Putting the control count in the template id keeps each
									// additional group's help templates apart for the same item
									// key.
									levelResult += p_dgQuantityService.AddTextTemplate("ttQuantityFieldItemAdditional" + p_iControlIdCount + objQuantityItem.QuantityItemKey, NullDefault.StringDefault, 380, DynamicGUI.ControlAlignment.Vertical, false);
									// Unlike the quantity method, a failed template add skips the
									// help labels rather than trying to put them under a template
									// that does not exist.
									if (levelResult.IsSuccess) {
										p_dgQuantityService.SetParent("ttQuantityFieldItemAdditional" + p_iControlIdCount + objQuantityItem.QuantityItemKey);

										int iQuantityItemHelpCount = NullDefault.IntDefault;
										string sQuantityItemHelpTemplate = "{" + iQuantityItemHelpCount + "}";
										foreach (IQuantityItemHelp objQuantityItemHelp in objQuantityItemHelps) {
											// The result of resetting the template text is summed
											// here, so a failure there shows up in the returned
											// result.
											levelResult += p_dgQuantityService.SetTextTemplateText("ttQuantityFieldItemAdditional" + p_iControlIdCount + objQuantityItem.QuantityItemKey, sQuantityItemHelpTemplate);
											// The help label id also contains the control count,
											// so the same help in two additional groups gets two
											// different ids.
											levelResult += p_dgQuantityService.AddLabel("lblQuantityItemHelpAdditional" + p_iControlIdCount + objQuantityItemHelp.QuantityItemHelpKey + "_" + objQuantityItemHelp.KnowledgeBase.KnowledgeBaseKey, "<Font Color = Green>" + objQuantityItemHelp.HelpLinkText + "</Font>", "OnClickHelpLink", true, DynamicGUI.ControlAlignment.Horizontal, false, 0, NullDefault.StringDefault, true);
											iQuantityItemHelpCount = iQuantityItemHelpCount + 1;
											sQuantityItemHelpTemplate = sQuantityItemHelpTemplate + " {" + iQuantityItemHelpCount + "}";
										}
									}
								}
							}
							else {
								// A missing help component adds an error and the loop moves on to
								// the next item.
								levelResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "QuantityItemHelp Collection component is null in LoadAdditionalQuantityRadioLinks().");
							}
						}
					}
				}
			}
			else {
				// When the item collection cannot be created, only this error is returned.
				levelResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "QuantityItem Collection component is null in LoadAdditionalQuantityRadioLinks().");
			}
			return levelResult;
		}
		/// <summary>
		/// Loads RadioButtonList for Garbage Items
		/// </summary>
		/// <param name="p_objGarbageField">GarbageField</param>
		/// <param name="p_dgGarbageService">DynamicGUI object</param>
		/// <param name="p_iServiceOptionKey">ServiceOption key</param>
		/// <param name="p_iControlIdCount">int controlIdCount</param>
		/// <returns>Result</returns>
		private Result LoadGarbageRadioLinks(IGarbageField p_objGarbageField, DynamicGUI p_dgGarbageService, int p_iServiceOptionKey, int p_iControlIdCount) {
			// Follows the same steps as LoadQuantityRadioLinks, using garbage items and helps,
			// FieldType 'G' and the OnGarbageRadioSelectRule handler. It also adds the checks on
			// the template add that the additional method uses.
			Result levelResult = Result.Success;
			IGarbageItemCollection objGarbageItems = NewComponent(m_GARBAGEITEMSMoniker, CurrentUser) as IGarbageItemCollection;
			if (objGarbageItems != null) {
				objGarbageItems.GarbageField = p_objGarbageField.GarbageFieldKey;

				objGarbageItems.SetOrderBy("DisplayOrder", OrderByDirection.Ascending);

				levelResult += objGarbageItems.Load();
				// As in the quantity method, a load that finds no items leaves the DynamicGUI
				// unchanged.
				if (levelResult.IsSuccess && !levelResult.IsNoDataFound) {
					p_dgGarbageService.SetToDefaultParent();
					levelResult += p_dgGarbageService.AddGroupArea("gaGarbageItems" + p_objGarbageField.GarbageFieldKey, DynamicGUI.ControlAlignment.None, true);
					if (levelResult.IsSuccess) {
						p_dgGarbageService.SetParent("gaGarbageItems" + p_objGarbageField.GarbageFieldKey);
						foreach (IGarbageItem objGarbageItem in objGarbageItems) {
							// The group area is restored as parent on each pass because each
							// item's help template takes over as parent further down.
							p_dgGarbageService.SetParent("gaGarbageItems" + p_objGarbageField.GarbageFieldKey);

							//
							//if the garbage items on the service order is the same as the default garbage items, then mark the default  as default.																	
							//
							DataTable dtTable = GetStateValue(m_SVQuantityTable) as DataTable;
							if (dtTable != null) {
								// FieldType 'G' keeps garbage rows apart from quantity rows that
								// share a field key and control count in the same table.
								DataRow[] dtMatch = dtTable.Select("FieldKey = '" + p_objGarbageField.GarbageFieldKey + "' AND Key = '" + p_iControlIdCount + "' AND Selected = 'Y' AND FieldType = 'G'");
								if (dtMatch.Length > 0) {
									DataRow[] dtMatch1 = dtTable.Select("FieldKey = '" + p_objGarbageField.GarbageFieldKey + "' AND ItemKey = '" + objGarbageItem.GarbageItemKey + "' AND Key = '" + p_iControlIdCount + "' AND Selected = 'Y' AND FieldType = 'G'");
									if (dtMatch1.Length > 0) {
										// For count 2, item 7 and field 5 the id is
										// "rbGarbageItem,2,7,5" and the group name is
										// "GarbageItem5". The width for "Weekly" is 6*8+35 = 83.
										levelResult += p_dgGarbageService.AddRadioButton("rbGarbageItem," + p_iControlIdCount + "," + objGarbageItem.GarbageItemKey + "," + p_objGarbageField.GarbageFieldKey, objGarbageItem.RadioButtonText, (((objGarbageItem.RadioButtonText.Length) * 8) + 35), true, "OnGarbageRadioSelectRule", "GarbageItem" + p_objGarbageField.GarbageFieldKey, DynamicGUI.ControlAlignment.Horizontal, true);
									}
									else {
										// Another item of this field was saved as selected, so
										// this one stays unchecked whatever its IsDefault flag
										// says.
										levelResult += p_dgGarbageService.AddRadioButton("rbGarbageItem," + p_iControlIdCount + "," + objGarbageItem.GarbageItemKey + "," + p_objGarbageField.GarbageFieldKey, objGarbageItem.RadioButtonText, (((objGarbageItem.RadioButtonText.Length) * 8) + 35), false, "OnGarbageRadioSelectRule", "GarbageItem" + p_objGarbageField.GarbageFieldKey, DynamicGUI.ControlAlignment.Horizontal, true);
									}
								}
								else if (objGarbageItem.IsDefault) {
									// With no saved selection, the item's IsDefault flag sets the
									// checked state.
									levelResult += p_dgGarbageService.AddRadioButton("rbGarbageItem," + p_iControlIdCount + "," + objGarbageItem.GarbageItemKey + "," + p_objGarbageField.GarbageFieldKey, objGarbageItem.RadioButtonText, (((objGarbageItem.RadioButtonText.Length) * 8) + 35), true, "OnGarbageRadioSelectRule", "GarbageItem" + p_objGarbageField.GarbageFieldKey, DynamicGUI.ControlAlignment.Horizontal, true);
								}
								else {
									levelResult += p_dgGarbageService.AddRadioButton("rbGarbageItem," + p_iControlIdCount + "," + objGarbageItem.GarbageItemKey + "," + p_objGarbageField.GarbageFieldKey, objGarbageItem.RadioButtonText, (((objGarbageItem.RadioButtonText.Length) * 8) + 35), false, "OnGarbageRadioSelectRule", "GarbageItem" + p_objGarbageField.GarbageFieldKey, DynamicGUI.ControlAlignment.Horizontal, true);
								}

							}
							//
							// Load GarbageItemHelp for each Garbage item
							//
							IGarbageItemHelpCollection objGarbageItemHelps = NewComponent(m_GARBAGEITEMHELPSMoniker, CurrentUser) as IGarbageItemHelpCollection;
							if (objGarbageItemHelps != null) {
								objGarbageItemHelps.GarbageItem = objGarbageItem.GarbageItemKey;

								objGarbageItemHelps.SetOrderBy("DisplayOrder", OrderByDirection.Ascending);

								levelResult += objGarbageItemHelps.Load();
								// levelResult is cumulative, so an earlier failure for any item
								// skips the help section for this item and the items after it.
								if (levelResult.IsSuccess) {
									levelResult += p_dgGarbageService.AddTextTemplate("ttGarbageFieldItem" + objGarbageItem.GarbageItemKey, NullDefault.StringDefault, 380, DynamicGUI.ControlAlignment.Vertical, false);
									// If the template add fails, no labels are added under a
									// template that does not exist.
									if (levelResult.IsSuccess) {
										p_dgGarbageService.SetParent("ttGarbageFieldItem" + objGarbageItem.GarbageItemKey);

										// Placeholder numbering works as in the quantity method,
										// with one added per help label.
										int iGarbageItemHelpCount = NullDefault.IntDefault;
										string sGarbageItemHelpTemplate = "{" + iGarbageItemHelpCount + "}";
										foreach (IGarbageItemHelp objGarbageItemHelp in objGarbageItemHelps) {
											// The text is reset before each label so that the
											// template always has one placeholder per label,
											// counting the one about to be added.
											levelResult += p_dgGarbageService.SetTextTemplateText("ttGarbageFieldItem" + objGarbageItem.GarbageItemKey, sGarbageItemHelpTemplate);
											// OnClickHelpLink is named as the click handler for
											// garbage help links too; the label id joins the help
											// key and knowledge-base key.
											levelResult += p_dgGarbageService.AddLabel("lblGarbageItemHelp" + objGarbageItemHelp.GarbageItemHelpKey + "_" + objGarbageItemHelp.KnowledgeBase.KnowledgeBaseKey, "<Font Color = Green>" + objGarbageItemHelp.HelpLinkText + "</Font>", "OnClickHelpLink", true, DynamicGUI.ControlAlignment.Horizontal, false, 0, NullDefault.StringDefault, true);
											iGarbageItemHelpCount = iGarbageItemHelpCount + 1;
											sGarbageItemHelpTemplate = sGarbageItemHelpTemplate + " {" + iGarbageItemHelpCount + "}";
										}
									}
								}
							}
							else {
								// A missing help component is recorded, and the loop continues
								// with the next garbage item.
								levelResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "GarbageItemHelp Collection component is null in LoadGarbageRadioLinks().");
							}
						}
					}
				}
			}
			else {
				// A missing item collection component adds this error, and no controls are added.
				levelResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "GarbageItem Collection component is null in LoadGarbageRadioLinks().");
			}
			// The caller receives the summed result of every load and add step that ran.
			return levelResult;
		}
		#endregion
    }
}
