/*
 * Builds the clickable text-link rows for quantity and garbage fields on a DynamicGUI. Each method
 * loads a field's items in display order and opens a group area. For every item it adds a text
 * template whose children are the item's label and its help links. The DataTable held in applet
 * state under m_SVQuantityTable decides which item shows as already chosen: that item gets plain
 * text with no click handler, and the others get a click handler. Control ids embed
 * p_iControlIdCount and record keys to keep them apart, and every step's outcome is added into one
 * Result that later steps check before going on.
 */
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web;
using Welririx.Core.Data;
using System.Web;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Data;

namespace Welririx.Billing
{
	public partial class ManageMoveInAccountApplet : ChildVisualApplet
	{
		/// <summary>
		/// Adds one link row per quantity item of the given field, under a group area named by the
		/// field key alone. Returns the accumulated Result, which holds an error if the item
		/// collection component could not be created.
		/// </summary>
		Result LoadQuantityTextLinks(IQuantityField p_objQuantityField, DynamicGUI p_dgQuantityService, int p_iServiceOptionKey, ref int p_iControlIdCount)
		{
			Result	result					=	Result.Success;
			// The collection is created by moniker for the current user; the as-cast yields null
			// if the component is not an IQuantityItemCollection, which the else branch reports.
			IQuantityItemCollection objQuantityItems		=	NewComponent(m_QUANTITYITEMSMoniker, base.CurrentUser) as IQuantityItemCollection;

			if(objQuantityItems != null)
			{
				// Limits the load to this field's items, sorted by DisplayOrder so the links
				// appear in configured order.
				objQuantityItems.QuantityField = p_objQuantityField.QuantityFieldKey;
				objQuantityItems.SetOrderBy("DisplayOrder", OrderByDirection.Ascending);
							
				result	+=	objQuantityItems.Load();
						
				// An empty item list adds nothing to the GUI, not even the group area.
				if(result.IsSuccess && !result.IsNoDataFound)
				{
					// Resets the parent so the group area is placed at the top level, not inside a
					// control left current by an earlier call.
					p_dgQuantityService.SetToDefaultParent();

					// For example, field 5 gives the group area id gaQuantityItems5.
					result	+=	p_dgQuantityService.AddGroupArea("gaQuantityItems" + p_objQuantityField.QuantityFieldKey, DynamicGUI.ControlAlignment.Left, true);

					if(result.IsSuccess)
					{
						foreach(IQuantityItem mi in objQuantityItems)
						{
							// The parent is set again on each pass because the previous pass moved
							// it into that item's text template.
							p_dgQuantityService.SetParent("gaQuantityItems" + p_objQuantityField.QuantityFieldKey);
							// The template id joins the count and the item key with no separator,
							// so count 3 and item 12 give ttQuantityFieldItem312.
							result	+=	p_dgQuantityService.AddTextTemplate("ttQuantityFieldItem" + p_iControlIdCount + mi.QuantityItemKey, NullDefault.StringDefault, 730, DynamicGUI.ControlAlignment.Right, true);
											
							if(result.IsSuccess)
							{
								// Labels added below are placed inside this template.
								p_dgQuantityService.SetParent("ttQuantityFieldItem" + p_iControlIdCount + mi.QuantityItemKey);

								// The template text starts with one numbered slot for the item
								// label, and each help link appends one more. With a start value n
								// and two helps, it ends as {n} {n+1} {n+2}.
								int		tempCount	=	NullDefault.IntDefault;
								string	paramText	=	"{"+tempCount+"}";

								p_dgQuantityService.SetTextTemplateText("ttQuantityFieldItem" + p_iControlIdCount + mi.QuantityItemKey, paramText);
								// The selection table is re-read from applet state for every item.
								// If it is absent, no item label is added, but help links still
								// are.
								DataTable objDataTable	=	this.GetStateValue(m_SVQuantityTable) as DataTable;
								
								if(objDataTable != null)
								{
									// Tests whether any item of this field under this control
									// count is already selected.
									DataRow[] drFields		=	objDataTable.Select("FieldKey = '" + p_objQuantityField.QuantityFieldKey + "'" + " AND Key = '" + p_iControlIdCount + "' AND Selected = 'Y'" + " AND FieldType = 'Q'");

									if(drFields.Length > 0)
									{
										// When a selection exists, only the item whose own row is
										// selected shows as chosen.
										DataRow[] drFieldItem	=	objDataTable.Select("FieldKey = '" + p_objQuantityField.QuantityFieldKey + "'" + " AND ItemKey = '" + mi.QuantityItemKey + "'" + " AND Key = '" + p_iControlIdCount + "'" + " AND Selected = 'Y'" + " AND FieldType = 'Q'");

										// The chosen item shows PostIncrementLinkText with no
										// handler, and the others show IncrementLinkText in black
										// font with OnClickQuantityItemLink. The id packs count,
										// item, field and service option separated by commas, e.g.
										// lblQuantityItem,3,12,5,7.
										if(drFieldItem.Length > 0)
											result	+=	p_dgQuantityService.AddLabel("lblQuantityItem" + "," + p_iControlIdCount + "," + mi.QuantityItemKey + "," + p_objQuantityField.QuantityFieldKey + "," + p_iServiceOptionKey, mi.PostIncrementLinkText, NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Right, false, 0, NullDefault.StringDefault, true);	
										else
											result	+=	p_dgQuantityService.AddLabel("lblQuantityItem" + "," + p_iControlIdCount + "," + mi.QuantityItemKey + "," + p_objQuantityField.QuantityFieldKey + "," + p_iServiceOptionKey, "<Font Color = Black>" + mi.IncrementLinkText + "</Font>", "OnClickQuantityItemLink", true, DynamicGUI.ControlAlignment.Right, false, 0, NullDefault.StringDefault, true);
									}
									else if (mi.IsDefault)
									{
										// With no selected row for this field and count, the item
										// flagged IsDefault is shown as chosen.
										result	+=	p_dgQuantityService.AddLabel("lblQuantityItem" + "," + p_iControlIdCount + "," + mi.QuantityItemKey + "," + p_objQuantityField.QuantityFieldKey + "," + p_iServiceOptionKey, mi.PostIncrementLinkText, NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Right, false, 0, NullDefault.StringDefault, true);	
									}
									else
									{
										// Every non-default item stays clickable.
										result	+=	p_dgQuantityService.AddLabel("lblQuantityItem" + "," + p_iControlIdCount + "," + mi.QuantityItemKey + "," + p_objQuantityField.QuantityFieldKey + "," + p_iServiceOptionKey, "<Font Color = Black>" + mi.IncrementLinkText + "</Font>", "OnClickQuantityItemLink", true, DynamicGUI.ControlAlignment.Right, false, 0, NullDefault.StringDefault, true);
									}
								}

								// A fresh help collection is created for each item, filtered to
								// that item and sorted by DisplayOrder.
								IQuantityItemHelpCollection objQuantityHelps	=	NewComponent(m_QUANTITYITEMHELPSMoniker, base.CurrentUser) as IQuantityItemHelpCollection;

								if(objQuantityHelps != null)
								{
									objQuantityHelps.QuantityItem = mi.QuantityItemKey;
									objQuantityHelps.SetOrderBy("DisplayOrder", OrderByDirection.Ascending);
									
									result	+=	objQuantityHelps.Load();

									if(result.IsSuccess)
									{
										// Each help first widens the template text by one slot and
										// then adds its label, so the slot count grows with the
										// labels.
										foreach(IQuantityItemHelp qfItemHelp in objQuantityHelps)
										{
											tempCount++;

											paramText	+=	 " {"+ tempCount + "}";
											result	+=	p_dgQuantityService.SetTextTemplateText("ttQuantityFieldItem" + p_iControlIdCount + mi.QuantityItemKey, paramText);

											if(result.IsSuccess)
											{
												// The help id joins count, help key, an underscore
												// and the knowledge base key, e.g.
												// lblQuantityItemHelp34_9. The green link is wired
												// to OnClickHelpLink.
												result	+=	p_dgQuantityService.AddLabel("lblQuantityItemHelp" + p_iControlIdCount + qfItemHelp.QuantityItemHelpKey + "_" + qfItemHelp.KnowledgeBase.KnowledgeBaseKey, "<Font Color = Green>" + qfItemHelp.HelpLinkText + "</Font>", "OnClickHelpLink", true, DynamicGUI.ControlAlignment.Right, false, 0, NullDefault.StringDefault, true);
											}
										}
									}
								}
								else
								{
									// Only a null help component is reported here; a failed help
									// Load already adds its own outcome to result.
									result	+=	new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Error, "Unable to load QuantityItemHelp Collection in LoadQuantityTextLinks().");
								}
							}
						}
					}
				}
			}
			else
			{
				// Reached when the item collection component could not be created; nothing is
				// added to the GUI.
				result	+=	new Result(this, ResultCodesApplet.NULLComponent , ResultSeverity.Error, "QuantityItem Collection component is null in LoadQuantityTextLinks().");
			}

			return result;
		}

		/// <summary>
		/// Works like LoadQuantityTextLinks for an additional instance of a quantity field. Ids
		/// carry an Additional suffix, and the group area id includes p_iControlIdCount. The parent
		/// is not reset to default and IsNoDataFound is not tested, so the group area is added
		/// under whatever parent is current.
		/// </summary>
		Result LoadAdditionalQuantityTextLinks(IQuantityField p_objQuantityField, DynamicGUI p_dgQuantityService, int p_iServiceOptionKey, ref int p_iControlIdCount)
		{
			Result	result					=	Result.Success;
			IQuantityItemCollection objQuantityItems		=	NewComponent(m_QUANTITYITEMSMoniker, base.CurrentUser) as IQuantityItemCollection;

			if(objQuantityItems != null)
			{
				objQuantityItems.QuantityField = p_objQuantityField.QuantityFieldKey;
				objQuantityItems.SetOrderBy("DisplayOrder", OrderByDirection.Ascending);
							
				result	+=	objQuantityItems.Load();
						
				if(result.IsSuccess)
				{
					// For example, count 2 and field 5 give gaQuantityItemsAdditional25.
					result	+=	p_dgQuantityService.AddGroupArea("gaQuantityItemsAdditional" + p_iControlIdCount + p_objQuantityField.QuantityFieldKey, DynamicGUI.ControlAlignment.Left, true);

					if(result.IsSuccess)
					{
						p_dgQuantityService.SetParent("gaQuantityItemsAdditional" + p_iControlIdCount + p_objQuantityField.QuantityFieldKey);

						foreach(IQuantityItem mi in objQuantityItems)
						{
							p_dgQuantityService.SetParent("gaQuantityItemsAdditional" + p_iControlIdCount + p_objQuantityField.QuantityFieldKey);
							// This AddTextTemplate overload takes no alignment argument.
							result	+=	p_dgQuantityService.AddTextTemplate("ttQuantityFieldItemAdditional" + p_iControlIdCount + mi.QuantityItemKey, NullDefault.StringDefault, 730, false);
											
							if(result.IsSuccess)
							{
								p_dgQuantityService.SetParent("ttQuantityFieldItemAdditional" + p_iControlIdCount + mi.QuantityItemKey);

								int		tempCount	=	NullDefault.IntDefault;
								string	paramText	=	"{"+tempCount+"}";

								result	+=	p_dgQuantityService.SetTextTemplateText("ttQuantityFieldItemAdditional" + p_iControlIdCount + mi.QuantityItemKey, paramText);
								
								if(result.IsSuccess)
								{
									// Item label selection follows the same rules as the first
									// method, but only runs once the initial template text was set
									// successfully.
									DataTable objDataTable	=	this.GetStateValue(m_SVQuantityTable) as DataTable;
									
									if(objDataTable != null)
									{
										DataRow[] drFields		=	objDataTable.Select("FieldKey = '" + p_objQuantityField.QuantityFieldKey + "'" + " AND Selected = 'Y'" + " AND Key = '" + p_iControlIdCount + "'" + " AND FieldType = 'Q'");

										if(drFields.Length > 0)
										{
											DataRow[] drFieldItem	=	objDataTable.Select("FieldKey = '" + p_objQuantityField.QuantityFieldKey + "'" + " AND ItemKey = '" + mi.QuantityItemKey + "'" + " AND Key = '" + p_iControlIdCount + "'" + " AND Selected = 'Y'" + " AND FieldType = 'Q'");
											
											if(drFieldItem.Length > 0)
												result	+=	p_dgQuantityService.AddLabel("lblQuantityItemAdditional" + "," + p_iControlIdCount + "," + mi.QuantityItemKey + "," + p_objQuantityField.QuantityFieldKey + "," + p_iServiceOptionKey, mi.PostIncrementLinkText, NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Right, false, 0, NullDefault.StringDefault, true);
											else
												result	+=	p_dgQuantityService.AddLabel("lblQuantityItemAdditional" + "," + p_iControlIdCount + "," + mi.QuantityItemKey + "," + p_objQuantityField.QuantityFieldKey + "," + p_iServiceOptionKey, "<Font Color = Black>" + mi.IncrementLinkText + "</Font>", "OnClickQuantityItemLink", true, DynamicGUI.ControlAlignment.Right, false, 0, NullDefault.StringDefault, true);
										}
										else if (mi.IsDefault)
										{
											// When this field has no selected row for this count,
											// the default item is shown as chosen.
											result	+=	p_dgQuantityService.AddLabel("lblQuantityItemAdditional" + "," + p_iControlIdCount + "," + mi.QuantityItemKey + "," + p_objQuantityField.QuantityFieldKey + "," + p_iServiceOptionKey, mi.PostIncrementLinkText, NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Right, false, 0, NullDefault.StringDefault, true);	
										}
										else
										{
											result	+=	p_dgQuantityService.AddLabel("lblQuantityItemAdditional" + "," + p_iControlIdCount + "," + mi.QuantityItemKey + "," + p_objQuantityField.QuantityFieldKey + "," + p_iServiceOptionKey, "<Font Color = Black>" + mi.IncrementLinkText + "</Font>", "OnClickQuantityItemLink", true, DynamicGUI.ControlAlignment.Right, false, 0, NullDefault.StringDefault, true);
										}
									}

									// Here a null help component and a failed help load each add
									// an error result.
									IQuantityItemHelpCollection objQuantityHelps	=	NewComponent(m_QUANTITYITEMHELPSMoniker, base.CurrentUser) as IQuantityItemHelpCollection;

									if(objQuantityHelps != null)
									{
										objQuantityHelps.QuantityItem = mi.QuantityItemKey;
										objQuantityHelps.SetOrderBy("DisplayOrder", OrderByDirection.Ascending);
									
										result	+=	objQuantityHelps.Load();

										if(result.IsSuccess)
										{
											foreach(IQuantityItemHelp qfItemHelp in objQuantityHelps)
											{
												tempCount++;

												// Each help adds one slot to the template text
												// before its label is added.
												paramText	+=	 " {"+ tempCount + "}";
												result	+=	p_dgQuantityService.SetTextTemplateText("ttQuantityFieldItemAdditional" + p_iControlIdCount + mi.QuantityItemKey, paramText);

												if(result.IsSuccess)
												{
													// Help ids carry the Additional suffix, e.g.
													// lblQuantityItemHelpAdditional34_9.
													result	+=	p_dgQuantityService.AddLabel("lblQuantityItemHelpAdditional" + p_iControlIdCount + qfItemHelp.QuantityItemHelpKey + "_" + qfItemHelp.KnowledgeBase.KnowledgeBaseKey, "<Font Color = Green>" + qfItemHelp.HelpLinkText + "</Font>", "OnClickHelpLink", true, DynamicGUI.ControlAlignment.Right, false, 0, NullDefault.StringDefault, true);
												}
											}
										}
										else
										{
											// This error is added on top of the failure the Load
											// call already contributed.
											result	+=	new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Error, "Unable to load QuantityItemHelp Collection in LoadAdditionalQuantityTextLinks().");
										}
									}
									else
									{
										result	+=	new Result(this, ResultCodesApplet.NULLComponent , ResultSeverity.Error, "QuantityItemHelp Collection component is null in LoadAdditionalQuantityTextLinks().");
									}
								}
							}
						}
					}
				}
			}
			else
			{
				result	+=	new Result(this, ResultCodesApplet.NULLComponent , ResultSeverity.Error, "QuantityItem Collection component is null in LoadAdditionalQuantityTextLinks().");
			}

			return result;
		}

		/// <summary>
		/// Garbage counterpart of LoadQuantityTextLinks. Items come from the garbage field,
		/// selection rows are matched with FieldType G in the same state table, and item labels are
		/// not wrapped in a font tag.
		/// </summary>
		Result LoadGarbageTextLinks(IGarbageField p_objGarbageField, DynamicGUI p_dgGarbageService, int p_iServiceOptionKey, ref int p_iControlIdCount)
		{
			Result	result					=	Result.Success;
			IGarbageItemCollection objGarbageItems		=	NewComponent(m_GARBAGEITEMSMoniker, base.CurrentUser) as IGarbageItemCollection;

			if(objGarbageItems != null)
			{
				objGarbageItems.GarbageField = p_objGarbageField.GarbageFieldKey;
				objGarbageItems.SetOrderBy("DisplayOrder", OrderByDirection.Ascending);
							
				result	+=	objGarbageItems.Load();
						
				// As with quantity items, an empty list adds nothing.
				if(result.IsSuccess && !result.IsNoDataFound)
				{
					p_dgGarbageService.SetToDefaultParent();

					// The group area id uses only the field key, e.g. gaGarbageItems5.
					result	+=	p_dgGarbageService.AddGroupArea("gaGarbageItems" + p_objGarbageField.GarbageFieldKey, DynamicGUI.ControlAlignment.Left, true);

					if(result.IsSuccess)
					{
						foreach(IGarbageItem mi in objGarbageItems)
						{
							p_dgGarbageService.SetParent("gaGarbageItems" + p_objGarbageField.GarbageFieldKey);
							// The template id joins the count and the garbage item key, e.g.
							// ttGarbageFieldItem312.
							result	+=	p_dgGarbageService.AddTextTemplate("ttGarbageFieldItem" + p_iControlIdCount + mi.GarbageItemKey, NullDefault.StringDefault, 730, false);
											
							if(result.IsSuccess)
							{
								p_dgGarbageService.SetParent("ttGarbageFieldItem" + p_iControlIdCount + mi.GarbageItemKey);

								int		tempCount	=	NullDefault.IntDefault;
								// The text starts with a single slot; the help loop below appends
								// one per help link.
								string	paramText	=	"{"+tempCount+"}";

								result	+=	p_dgGarbageService.SetTextTemplateText("ttGarbageFieldItem" + p_iControlIdCount + mi.GarbageItemKey, paramText);
								
								if(result.IsSuccess)
								{
									// Garbage selections are read from the same table held under
									// m_SVQuantityTable; the FieldType filter keeps them apart
									// from quantity rows.
									DataTable objDataTable	=	this.GetStateValue(m_SVQuantityTable) as DataTable;
									
									if(objDataTable != null)
									{
										DataRow[] drFields		=	objDataTable.Select("FieldKey = '" + p_objGarbageField.GarbageFieldKey + "'" + " AND Selected = 'Y'" + " AND Key = '" + p_iControlIdCount + "'" + "AND FieldType = 'G'");

										if(drFields.Length > 0)
										{
											DataRow[] drFieldItem	=	objDataTable.Select("FieldKey = '" + p_objGarbageField.GarbageFieldKey + "'" + " AND ItemKey = '" + mi.GarbageItemKey + "'" + " AND Key = '" + p_iControlIdCount + "'" + " AND Selected = 'Y'" + " AND FieldType = 'G'");
											
											// The chosen item shows PostIncrementLinkText with no
											// handler and uses the id prefix lblGarbgeItem.
											// Clickable items use lblGarbageItem with
											// OnClickGarbageItemLink.
											if(drFieldItem.Length > 0)
												result	+=	p_dgGarbageService.AddLabel("lblGarbgeItem" + "," + p_iControlIdCount + "," + mi.GarbageItemKey + "," + p_objGarbageField.GarbageFieldKey + "," + p_iServiceOptionKey, mi.PostIncrementLinkText, NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Right, false, 0, NullDefault.StringDefault, true);
											else
												result	+=	p_dgGarbageService.AddLabel("lblGarbageItem" + "," + p_iControlIdCount + "," + mi.GarbageItemKey + "," + p_objGarbageField.GarbageFieldKey + "," + p_iServiceOptionKey, mi.IncrementLinkText, "OnClickGarbageItemLink", true, DynamicGUI.ControlAlignment.Right, false, 0, NullDefault.StringDefault, true);
										}
										else if (mi.IsDefault)
										{
											// When no garbage selection exists for this field and
											// count, the default item is shown as chosen.
											result	+=	p_dgGarbageService.AddLabel("lblGarbgeItem" + "," + p_iControlIdCount + "," + mi.GarbageItemKey + "," + p_objGarbageField.GarbageFieldKey + "," + p_iServiceOptionKey, mi.PostIncrementLinkText, NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Right, false, 0, NullDefault.StringDefault, true);	
										}
										else
										{
											result	+=	p_dgGarbageService.AddLabel("lblGarbageItem" + "," + p_iControlIdCount + "," + mi.GarbageItemKey + "," + p_objGarbageField.GarbageFieldKey + "," + p_iServiceOptionKey, mi.IncrementLinkText, "OnClickGarbageItemLink", true, DynamicGUI.ControlAlignment.Right, false, 0, NullDefault.StringDefault, true);
										}
									}

									// Help links are loaded per item, the same way as for quantity
									// items.
									IGarbageItemHelpCollection objGarbageHelps	=	NewComponent(m_GARBAGEITEMHELPSMoniker, base.CurrentUser) as IGarbageItemHelpCollection;

									if(objGarbageHelps != null)
									{
										objGarbageHelps.GarbageItem = mi.GarbageItemKey;
										objGarbageHelps.SetOrderBy("DisplayOrder", OrderByDirection.Ascending);
									
										result	+=	objGarbageHelps.Load();

										if(result.IsSuccess)
										{
											foreach(IGarbageItemHelp giHelp in objGarbageHelps)
											{
												tempCount++;

												paramText	+=	 " {"+ tempCount + "}";
												result	+=	p_dgGarbageService.SetTextTemplateText("ttGarbageFieldItem" + p_iControlIdCount + mi.GarbageItemKey, paramText);

												if(result.IsSuccess)
												{
													// Help id example: count 3, help 4 and knowledge
													// base 9 give lblGarbageItemHelp34_9.
													result	+=	p_dgGarbageService.AddLabel("lblGarbageItemHelp" + p_iControlIdCount + giHelp.GarbageItemHelpKey + "_" + giHelp.KnowledgeBase.KnowledgeBaseKey, "<Font Color = Green>" + giHelp.HelpLinkText + "</Font>", "OnClickHelpLink", true, DynamicGUI.ControlAlignment.Right, false, 0, NullDefault.StringDefault, true);
												}
											}
										}
										else
										{
											// This error is added on top of the failure the Load
											// call already contributed.
											result	+=	new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Error, "Unable to load GarbageItemHelp Collection in LoadGarbageTextLinks().");
										}
									}
									else
									{
										result	+=	new Result(this, ResultCodesApplet.NULLComponent , ResultSeverity.Error, "GarbageItemHelp Collection component is null in LoadGarbageTextLinks().");
									}
								}
							}
						}
					}
				}
			}
			else
			{
				// Nothing is added to the GUI when the item collection cannot be created.
				result	+=	new Result(this, ResultCodesApplet.NULLComponent , ResultSeverity.Error, "GarbageItem Collection component is null in LoadGarbageTextLinks().");
			}

			// The returned Result combines the outcome of every load and GUI addition made above.
			return result;
		}
	}
}
