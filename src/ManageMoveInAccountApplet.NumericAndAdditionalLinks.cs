/*
 * Builds the dynamic input layout for the move-in applet's garbage and quantity services and
 * formats a route's pickup days as readable text. LoadGarbageNumericLinks loads a garbage field's
 * items and, for each one, adds a caption, a range-checked integer edit box, a range hint and help
 * links. It records each edit box in the quantity DataTable kept in state under m_SVQuantityTable,
 * and can add a total row. The two LoadAdditionalLinks overloads add either an increment link or a
 * post-increment caption with a decrement link. ReplaceDay loads the solid waste route for an
 * address and joins its selected weekdays into one phrase.
 */
using System;
using System.Data;
using System.Web.UI;

using Welririx.CRM;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Billing
{
	public partial class ManageMoveInAccountApplet : ChildVisualApplet
	{
		#region Load Line Breaker
		/// <summary>
		/// Lays out one garbage field inside p_dgGarbageService. Every step's Result is merged into
		/// result, and later steps run only while result.IsSuccess holds, so the first failure
		/// stops the rest of the layout and is returned. SetParent decides which container receives
		/// the controls added next, so the order of SetParent and Add calls below shapes the
		/// nesting.
		/// </summary>
		private Result LoadGarbageNumericLinks(IGarbageField p_objGarbageField, DynamicGUI p_dgGarbageService, int p_iServiceOptionKey)
		{
			Result result = Result.Success;
			// If the component cannot be created as an IGarbageItemCollection, no controls are
			// added and a NULLComponent error is returned instead.
			IGarbageItemCollection objGarbageItemCollection = NewComponent(m_GARBAGEITEMSMoniker, base.CurrentUser) as IGarbageItemCollection;

			if (objGarbageItemCollection != null)
			{
				// Limits the collection to this field's items, sorted by DisplayOrder so the
				// controls appear in that order.
				objGarbageItemCollection.GarbageField = p_objGarbageField.GarbageFieldKey;
				objGarbageItemCollection.SetOrderBy("DisplayOrder", OrderByDirection.Ascending);
				result += objGarbageItemCollection.Load();

				if (result.IsSuccess)
				{
					// iItemCount is the item total and becomes part of every edit box id. iTotal
					// sums the minimum quantities for the total box. iCount numbers the items that
					// reach the edit box step.
					int iItemCount = objGarbageItemCollection.Count;
					int iTotal = NullDefault.IntDefault;
					int iCount = NullDefault.IntDefault;
					int iMaxFieldText = NullDefault.IntDefault;
					int iFlagOverrideEnableTextQty = NullDefault.IntDefault;
					// First pass over the items: finds the longest NumericFieldText, which sets
					// the width of every caption template and of the total caption.
					foreach(IGarbageItem objGarbageItem in objGarbageItemCollection)
					{
						if(iMaxFieldText < objGarbageItem.NumericFieldText.Length)
						{
							iMaxFieldText = objGarbageItem.NumericFieldText.Length;
						}
					}
					// Sets the caption width from the character count. Up to 25 characters it is 7
					// per character plus 35, so 10 characters give 105. Above 25 the padding is
					// dropped, so 30 characters give 210.
					if(iMaxFieldText > 25)
					{
						iMaxFieldText *= 7;
					}
					else
					{
						iMaxFieldText = iMaxFieldText * 7 + 35;
					}
					// One top-aligned group area per field holds every item row and the total row.
					// Its id ends in GarbageFieldKey so the later SetParent calls can find it
					// again.
					result += p_dgGarbageService.AddGroupArea("gaGarbageItems" + p_objGarbageField.GarbageFieldKey, DynamicGUI.ControlAlignment.Top, true);
					if (result.IsSuccess)
					{
						p_dgGarbageService.SetParent("gaGarbageItems" + p_objGarbageField.GarbageFieldKey);
						// Second pass builds the rows. SetParent is repeated at the top of each
						// pass because the previous item left the parent on its own
						// ttGarbageFieldItem template.
						foreach (IGarbageItem objGarbageItem in objGarbageItemCollection)
						{
							p_dgGarbageService.SetParent("gaGarbageItems" + p_objGarbageField.GarbageFieldKey);
							// The caption template has the computed width and a single "{0}" slot,
							// which the indented caption label fills.
							result += p_dgGarbageService.AddTextTemplate("ttNumericText" + objGarbageItem.GarbageItemKey, NullDefault.StringDefault, iMaxFieldText, DynamicGUI.ControlAlignment.Top, true);
							if(result.IsSuccess)
							{
								p_dgGarbageService.SetParent("ttNumericText" + objGarbageItem.GarbageItemKey);
								result += p_dgGarbageService.SetTextTemplateText("ttNumericText" + objGarbageItem.GarbageItemKey, "{0}");
								// Stays empty unless the edit box is reached. The quantity table
								// step below skips items whose id is empty.
								string sEditBoxId = @"";

								if(result.IsSuccess)
								{
									// The run of &nbsp; entities indents the item caption inside
									// its template.
									result += p_dgGarbageService.AddLabel("lblNumbericText" + objGarbageItem.GarbageItemKey, "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;" + objGarbageItem.NumericFieldText, NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Left, false, 0, NullDefault.StringDefault, true);
									if(result.IsSuccess)
									{
										// The total and the item number are updated only when the
										// caption label succeeded, so iCount counts items that got
										// an edit box.
										iTotal += objGarbageItem.MinimumQuantity;
										iCount++;
										p_dgGarbageService.SetParent("gaGarbageItems" + p_objGarbageField.GarbageFieldKey);
										// The flag becomes 1 whenever the field has total text and
										// then stays 1. It is placed in the id of this and every
										// later edit box.
										if(p_objGarbageField.TotalFieldText != NullDefault.StringDefault)
										{
											iFlagOverrideEnableTextQty = 1;
										}
										// Joins the item number, service option key, item count,
										// total flag, item key and field key with underscores.
										// With iCount 2, option 5, 3 items, flag 1, item 40 and
										// field 7, the id is "ebRange2_5_3_1_40_7".
										sEditBoxId = "ebRange" + iCount + "_" + p_iServiceOptionKey + "_" + iItemCount + "_" + iFlagOverrideEnableTextQty + "_" + objGarbageItem.GarbageItemKey + "_" + p_objGarbageField.GarbageFieldKey;
										// The box starts at the minimum quantity and is limited to
										// integers between the minimum and the maximum. A maximum
										// of 0 is treated as an upper limit of 999. Value changes
										// go to the OnNumericValueChange handler.
										result += p_dgGarbageService.AddEditBox(sEditBoxId, 50, 3, true, Converter.CastToString(objGarbageItem.MinimumQuantity),
									        true, EditBox.TextFormats.Integer, Converter.CastToString(objGarbageItem.MinimumQuantity), (Converter.CastToString(objGarbageItem.MaximumQuantity)== "0"? "999":Converter.CastToString(objGarbageItem.MaximumQuantity)), "OnNumericValueChange", true, DynamicGUI.ControlAlignment.Left, false);
									}
								}
								if(result.IsSuccess)
								{
									// Adds at most one row per edit box id to the quantity table
									// kept in state. Rebuilding the layout with the same ids
									// therefore adds no duplicate rows. The row stores the field
									// and item keys, the literals "G", "A", "A" and -1, the
									// minimum quantity as the starting value, and the id.
									DataTable objDataTable = GetStateValue(m_SVQuantityTable) as DataTable;
									if (objDataTable != null && !string.IsNullOrEmpty(sEditBoxId))
									{
										DataRow[] rows = objDataTable.Select(string.Format("EditBoxId = '{0}'", sEditBoxId));
										// The Select filter puts the id between single quotes. The
										// id is built only from numbers and fixed text, so it
										// contains no quote.
										if (rows.Length == 0)
											objDataTable.Rows.Add(objGarbageItem.GarbageField.GarbageFieldKey, objGarbageItem.GarbageItemKey, "G"
											                      , "A"
											                      , "A"
											                      , -1
											                      , objGarbageItem.MinimumQuantity, sEditBoxId);
									}
								}
								// A 360-wide template that is not aligned holds the range hint and
								// help links for this item. It is added even if the quantity table
								// step failed, though result then stays failed.
								result += p_dgGarbageService.AddTextTemplate("ttGarbageFieldItem" + objGarbageItem.GarbageItemKey, NullDefault.StringDefault, 360, DynamicGUI.ControlAlignment.NoAlign, false);
							}

							if(result.IsSuccess)
							{
								// The placeholder index iTextCount starts at
								// NullDefault.IntDefault. Each label added below gets the next
								// "{n}" slot in sFormatTemplate, and the template text is reset
								// after each addition.
								p_dgGarbageService.SetParent("ttGarbageFieldItem" + objGarbageItem.GarbageItemKey);
								string sGarbageItemText = NullDefault.StringDefault;
								int iTextCount = NullDefault.IntDefault;
								string sFormatTemplate = NullDefault.StringDefault;
								// When range display is on, a red hint such as "( 1-4 )" is shown.
								// It becomes "( 1-? )" when the maximum is not positive.
								if(p_objGarbageField.IsShowMinMaxRange)
								{
									sFormatTemplate = "{" + iTextCount + "}";
									sGarbageItemText = sGarbageItemText + "( " + objGarbageItem.MinimumQuantity + "-";
									if(objGarbageItem.MaximumQuantity > 0)
									{
										sGarbageItemText = sGarbageItemText + objGarbageItem.MaximumQuantity + " )";
									}
									else
									{
										sGarbageItemText += "? )";
									}
									result += p_dgGarbageService.SetTextTemplateText("ttGarbageFieldItem" + objGarbageItem.GarbageItemKey, sFormatTemplate);
									if(result.IsSuccess)
									{
										result += p_dgGarbageService.AddLabel("lblRangeText" + objGarbageItem.GarbageItemKey, "<Font Color = Red >" + sGarbageItemText + "</Font>"
									            , NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Left, false, 0, NullDefault.StringDefault, true);	
										iTextCount++;
									}
								}
								// Always adds a label whose text is "minimum_maximum", for example
								// "1_0". Its id joins the item number and the service option key.
								if(result.IsSuccess)
								{
									sFormatTemplate += "{" + iTextCount + "}";
									result += p_dgGarbageService.SetTextTemplateText("ttGarbageFieldItem" + objGarbageItem.GarbageItemKey, sFormatTemplate);
									result += p_dgGarbageService.AddLabel("lblMinMaxRange" + iCount + "_" + p_iServiceOptionKey, objGarbageItem.MinimumQuantity + "_" + objGarbageItem.MaximumQuantity
								          , NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Left, false, 0, NullDefault.StringDefault, false);
									iTextCount++;
								}
								// Help links are loaded for each item separately, in DisplayOrder.
								// Each one appends " {n}" to the template and adds a green label
								// that raises OnClickHelpLink. The label id holds the help key and
								// the knowledge base key.
								IGarbageItemHelpCollection objGarbageItemHelpCollection = NewComponent(m_GARBAGEITEMHELPSMoniker, base.CurrentUser) as IGarbageItemHelpCollection;
								if (objGarbageItemHelpCollection != null)
								{
									objGarbageItemHelpCollection.GarbageItem = objGarbageItem.GarbageItemKey;
									objGarbageItemHelpCollection.SetOrderBy("DisplayOrder", OrderByDirection.Ascending);
									result += objGarbageItemHelpCollection.Load();
									if(result.IsSuccess)
									{
										foreach(IGarbageItemHelp objGarbageItemHelp in objGarbageItemHelpCollection)
										{
											sFormatTemplate += " {" + iTextCount + "}";
											result += p_dgGarbageService.SetTextTemplateText("ttGarbageFieldItem" + objGarbageItem.GarbageItemKey, sFormatTemplate);
											result += p_dgGarbageService.AddLabel("lblGarbageItemHelp" + objGarbageItemHelp.GarbageItemHelpKey + "_" + objGarbageItemHelp.KnowledgeBase.KnowledgeBaseKey, "<Font Color = Green >" + objGarbageItemHelp.HelpLinkText + "</Font>"
									                                     , "OnClickHelpLink", true, DynamicGUI.ControlAlignment.Left, false, 0, NullDefault.StringDefault, true);
											iTextCount++;
										}
									}
								}
								else
								{
									// A missing help collection records an error. This ends the
									// layout of the remaining items, because every later step
									// checks IsSuccess.
									result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "GarbageItemHelp Collection component is null in LoadGarbageNumericLinks().");
								}
							}
						}
					}
					
					// The total row is built only when the field has total text and no earlier
					// step failed. It goes back into the field's group area, below the item rows.
					if(p_objGarbageField.TotalFieldText != NullDefault.StringDefault && result.IsSuccess)
					{

						p_dgGarbageService.SetParent("gaGarbageItems" + p_objGarbageField.GarbageFieldKey);
						// The caption is indented like the item captions, uses the same computed
						// width and has one trailing space.
						string sTotalText = "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;" + p_objGarbageField.TotalFieldText + "&nbsp;";
						result += p_dgGarbageService.AddTextTemplate("ttGarbageTotalText" + p_iServiceOptionKey, NullDefault.StringDefault, iMaxFieldText, DynamicGUI.ControlAlignment.Top, true);
						if (result.IsSuccess)
						{
							p_dgGarbageService.SetParent("ttGarbageTotalText" + p_iServiceOptionKey);
							result += p_dgGarbageService.SetTextTemplateText("ttGarbageTotalText" + p_iServiceOptionKey, "{0}");

							if (result.IsSuccess)
							{
								result += p_dgGarbageService.AddLabel("lblTotalText" + p_objGarbageField.GarbageFieldKey, sTotalText, NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Left, false, 0, NullDefault.StringDefault, true);
								if (result.IsSuccess)
								{
									p_dgGarbageService.SetParent("gaGarbageItems" + p_objGarbageField.GarbageFieldKey);
									string sTotalRange = NullDefault.StringDefault;
									// The range for the whole field uses the field's own minimum
									// and maximum, with "?" when the maximum is not positive. When
									// range display is off, the red label shows an empty range.
									if (p_objGarbageField.IsShowMinMaxRange)
									{
										sTotalRange = "( " + p_objGarbageField.MinimumQuantity + "-";	
										if (p_objGarbageField.MaximumQuantity > 0)
										{
											sTotalRange = sTotalRange + p_objGarbageField.MaximumQuantity + " )";
										}
										else
										{
											sTotalRange += "? )";
										}

									}
									// The total box starts at iTotal, the sum of the item
									// minimums, and has no minimum, maximum or change handler. Its
									// id ends in the service option key, so only one total box can
									// exist per service option.
									result += p_dgGarbageService.AddEditBox("ebTotal_" + p_iServiceOptionKey, 37, 3, true, Converter.CastToString(iTotal), false
								        , EditBox.TextFormats.Integer, NullDefault.StringDefault, NullDefault.StringDefault, NullDefault.StringDefault, false, DynamicGUI.ControlAlignment.Left, false);
									if (result.IsSuccess)
									{
										// A 360-wide template holds the red total range in its
										// "{0}" slot, which mirrors the layout of the item rows.
										result += p_dgGarbageService.AddTextTemplate("ttGarbageTotal" + p_iServiceOptionKey, NullDefault.StringDefault, 360, DynamicGUI.ControlAlignment.NoAlign, false);
										p_dgGarbageService.SetParent("ttGarbageTotal" + p_iServiceOptionKey);
										result += p_dgGarbageService.SetTextTemplateText("ttGarbageTotal" + p_iServiceOptionKey, "{0}");
										result += p_dgGarbageService.AddLabel("lblTotalRange" + p_iServiceOptionKey, "<Font Color = Red >" + sTotalRange + "</Font>"
								                    , NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Left, false, 0, NullDefault.StringDefault, true);	
									}
								}
							}
						}
					}
				}
			}
			else
			{
				// Returned when the item collection could not be created. In that case nothing has
				// been added to the layout.
				result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "GarbageItem Collection component is null in LoadGarbageNumericLinks().");
			}
			return result;
		}

		/// <summary>
		/// Adds the add or remove link row for a quantity field. The group and template ids are the
		/// prefix, the control counter and the field key joined with no separator. The label ids
		/// join the prefix, counter, field key and service option key with commas.
		/// </summary>
		private Result LoadAdditionalLinks(IQuantityField p_objQuantityField, int p_iServiceOptionKey, DynamicGUI p_dgQuantityService, ref int p_iControlIdCount, bool p_bLinkStatus)
		{
			Result result = Result.Success;
			int iTextIC = NullDefault.IntDefault;
			// The link template starts with one placeholder. The true branch appends a second one,
			// so the post-increment text and the decrement link sit side by side.
			string sFormatTemplate = "{"+ iTextIC + "}";
			result += p_dgQuantityService.AddGroupArea("gaQuantityAdditionalLink" + p_iControlIdCount + p_objQuantityField.QuantityFieldKey, DynamicGUI.ControlAlignment.Top, true);
			if (result.IsSuccess)
			{
				p_dgQuantityService.SetParent("gaQuantityAdditionalLink" + p_iControlIdCount + p_objQuantityField.QuantityFieldKey);
				result += p_dgQuantityService.AddTextTemplate("ttAddRemoveQuantityTextLinks" + p_iControlIdCount + p_objQuantityField.QuantityFieldKey, NullDefault.StringDefault, 730, false);
				if (result.IsSuccess)
				{
					p_dgQuantityService.SetParent("ttAddRemoveQuantityTextLinks" + p_iControlIdCount + p_objQuantityField.QuantityFieldKey);
					// When p_bLinkStatus is true, the row shows PostIncrementLinkText as plain
					// text followed by a DecrementLinkText link that raises OnClickQuantityCancel.
					// The decrement link is added only if the first label succeeded.
					if (p_bLinkStatus)
					{
						result += p_dgQuantityService.SetTextTemplateText("ttAddRemoveQuantityTextLinks" + p_iControlIdCount + p_objQuantityField.QuantityFieldKey, sFormatTemplate);
						if (result.IsSuccess)
						{
							result += p_dgQuantityService.AddLabel("lblPostIncrementTextLinks" + "," + p_iControlIdCount + "," + p_objQuantityField.QuantityFieldKey + "," + p_iServiceOptionKey, p_objQuantityField.PostIncrementLinkText
									, NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Left, false, 0, NullDefault.StringDefault, true);
							if(result.IsSuccess)
							{
								iTextIC++;
								sFormatTemplate = sFormatTemplate + " {" + iTextIC + "}";
								result += p_dgQuantityService.SetTextTemplateText("ttAddRemoveQuantityTextLinks" + p_iControlIdCount + p_objQuantityField.QuantityFieldKey, sFormatTemplate);
								result += p_dgQuantityService.AddLabel("lblDecrementTextLinks" + "," + p_iControlIdCount + "," + p_objQuantityField.QuantityFieldKey + "," + p_iServiceOptionKey, p_objQuantityField.DecrementLinkText
			                                          , "OnClickQuantityCancel", true, DynamicGUI.ControlAlignment.Left, false, 0, NullDefault.StringDefault, true);
							}
						}
					}
					else
					{
						// When p_bLinkStatus is false, the row has only the IncrementLinkText
						// link, which raises OnClickQuantityAdditional.
						result += p_dgQuantityService.SetTextTemplateText("ttAddRemoveQuantityTextLinks" + p_iControlIdCount + p_objQuantityField.QuantityFieldKey, sFormatTemplate);
						if (result.IsSuccess)
						{
							result += p_dgQuantityService.AddLabel("lblIncrementTextLinks" + "," + p_iControlIdCount + "," + p_objQuantityField.QuantityFieldKey + "," + p_iServiceOptionKey, p_objQuantityField.IncrementLinkText
							          , "OnClickQuantityAdditional", true, DynamicGUI.ControlAlignment.Left, false, 0, NullDefault.StringDefault, true);
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Same layout as the quantity overload, but for a garbage field. It uses the
		/// gaGarbageAdditionalLink and ttAddRemoveTextLinks ids and the OnClickGarbageCancel and
		/// OnClickGarbageAdditional handlers.
		/// </summary>
		private Result LoadAdditionalLinks(IGarbageField p_objGarbageField, int p_iServiceOptionKey, DynamicGUI p_dgGarbageService, ref int p_iControlIdCount, bool p_bLinkStatus)
		{
			Result result = Result.Success;
			int iTextIC = NullDefault.IntDefault;
			string sFormatTemplate = "{"+ iTextIC + "}";
			result += p_dgGarbageService.AddGroupArea("gaGarbageAdditionalLink" + p_iControlIdCount + p_objGarbageField.GarbageFieldKey, DynamicGUI.ControlAlignment.Top, true);
			if (result.IsSuccess)
			{
				p_dgGarbageService.SetParent("gaGarbageAdditionalLink" + p_iControlIdCount + p_objGarbageField.GarbageFieldKey);
				result += p_dgGarbageService.AddTextTemplate("ttAddRemoveTextLinks" + p_iControlIdCount + p_objGarbageField.GarbageFieldKey, NullDefault.StringDefault, 730, false);
				if (result.IsSuccess)
				{
					p_dgGarbageService.SetParent("ttAddRemoveTextLinks" + p_iControlIdCount + p_objGarbageField.GarbageFieldKey);
					// When true, shows the post-increment caption and the decrement link in two
					// slots. When false, shows only the increment link in the first slot.
					if (p_bLinkStatus)
					{
						result += p_dgGarbageService.SetTextTemplateText("ttAddRemoveTextLinks" + p_iControlIdCount + p_objGarbageField.GarbageFieldKey, sFormatTemplate);
						if (result.IsSuccess)
						{
							result += p_dgGarbageService.AddLabel("lblPostIncrementTextLinks" + "," + p_iControlIdCount + "," + p_objGarbageField.GarbageFieldKey + "," + p_iServiceOptionKey, p_objGarbageField.PostIncrementLinkText
									, NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Left, false, 0, NullDefault.StringDefault, true);
							if(result.IsSuccess)
							{
								iTextIC++;
								sFormatTemplate = sFormatTemplate + " {" + iTextIC + "}";
								result += p_dgGarbageService.SetTextTemplateText("ttAddRemoveTextLinks" + p_iControlIdCount + p_objGarbageField.GarbageFieldKey, sFormatTemplate);
								result += p_dgGarbageService.AddLabel("lblDecrementTextLinks" + "," + p_iControlIdCount + "," + p_objGarbageField.GarbageFieldKey + "," + p_iServiceOptionKey, p_objGarbageField.DecrementLinkText
			                                          , "OnClickGarbageCancel", true, DynamicGUI.ControlAlignment.Left, false, 0, NullDefault.StringDefault, true);
							}
						}
					}
					else
					{
						result += p_dgGarbageService.SetTextTemplateText("ttAddRemoveTextLinks" + p_iControlIdCount + p_objGarbageField.GarbageFieldKey, sFormatTemplate);
						if (result.IsSuccess)
						{
							result += p_dgGarbageService.AddLabel("lblIncrementTextLinks" + "," + p_iControlIdCount + "," + p_objGarbageField.GarbageFieldKey + "," + p_iServiceOptionKey, p_objGarbageField.IncrementLinkText
							          , "OnClickGarbageAdditional", true, DynamicGUI.ControlAlignment.Left, false, 0, NullDefault.StringDefault, true);
						}
					}
				}
			}
			return result;
		}
		#endregion
		
		/// <summary>
		/// Returns through p_sReplaceDay the pickup weekdays of the solid waste route linked to the
		/// address, joined as English text. It returns "unspecified day" when no day can be found.
		/// </summary>
		private Result ReplaceDay(int p_iAddressKey, out string p_sReplaceDay)
		{
			Result result = Result.Success;
			// The counters start at zero. If the license is missing or a load fails, no days are
			// counted and the final check below replaces the text with "unspecified day".
			p_sReplaceDay = NullDefault.StringDefault;
			int selectedCount = 0;
			int replaceCount = 0;
			// The route lookup runs only when the user has the "Solid Waste Management" server
			// license.
			if (CurrentUser.HasPurchasedServerLicense("Solid Waste Management"))
			{
				var solidWasteRouteAddress = NewComponent(m_SOLIDWASTEROUTEADDRESSMoniker, CurrentUser) as Welririx.SolidWasteManagement.ISolidWasteRouteAddress;

				if (solidWasteRouteAddress != null)
				{
					var dbo = new DBOperativeCollection();
					// Loads the route address through a filter that matches AddressKey against
					// p_iAddressKey. The route key of that record then selects the route to load.
					dbo.Add(new IDOperativeByCommonID("SolidWasteManagement", "SolidWasteRouteAddress.AddressKey.AddressKey", ComparisonOperator.EqualTo, p_iAddressKey));
		
					solidWasteRouteAddress.AddressKey.AddressKey = p_iAddressKey;
		
					result += solidWasteRouteAddress.Load(dbo);

					if (result.IsSuccess)
					{
						var solidWasteRoute = NewComponent(m_SOLIDWASTEROUTEMoniker, CurrentUser) as Welririx.SolidWasteManagement.ISolidWasteRoute;
					
						if (solidWasteRoute != null)
						{
							solidWasteRoute.RouteKey = solidWasteRouteAddress.RouteKey.RouteKey;
							result += solidWasteRoute.Load();
							if (result.IsSuccess)
							{
								// The first pass counts the selected days. The joiner below needs
								// this total to know which separator comes before the last day.
								if (solidWasteRoute.isSunday)
								{
									selectedCount++;
								}
								if (solidWasteRoute.isMonday)
								{
									selectedCount++;
								}
								if (solidWasteRoute.isTuesday)
								{
									selectedCount++;
								}
								if (solidWasteRoute.isWednesday)
								{
									selectedCount++;
								}
								if (solidWasteRoute.isThursday)
								{
									selectedCount++;
								}
								if (solidWasteRoute.isFriday)
								{
									selectedCount++;
								}
								if (solidWasteRoute.isSaturday)
								{
									selectedCount++;
								}
								// The second pass appends the days in order from Sunday to
								// Saturday. The last day is preceded by " and " and every other
								// later day by ", ". Monday and Thursday give "Monday and
								// Thursday". Monday, Wednesday and Friday give "Monday, Wednesday
								// and Friday".
								if(selectedCount > 0)
								{
									if (solidWasteRoute.isSunday)
				                    {
				                    	// replaceCount is the number of days already written. A
				                    	// separator is added only when at least one day is already
				                    	// in the text.
				                    	if (replaceCount>0)
				                    	{
				                    		if (replaceCount == selectedCount - 1)
				                    		{
				                    			p_sReplaceDay += " and ";
				                    		}
				                    		else
				                    		{
				                    			p_sReplaceDay += ", ";
				                    		}
				                    	}
				                    	p_sReplaceDay += "Sunday";
				                    	replaceCount++;
				                    }
									if (solidWasteRoute.isMonday)
				                    {
				                    	if (replaceCount>0)
				                    	{
				                    		if (replaceCount == selectedCount - 1)
				                    		{
				                    			p_sReplaceDay += " and ";
				                    		}
				                    		else
				                    		{
				                    			p_sReplaceDay += ", ";
				                    		}
				                    	}
				                    	p_sReplaceDay += "Monday";
				                    	replaceCount++;
				                    }
									if (solidWasteRoute.isTuesday)
				                    {
				                    	if (replaceCount>0)
				                    	{
				                    		if (replaceCount == selectedCount - 1)
				                    		{
				                    			p_sReplaceDay += " and ";
				                    		}
				                    		else
				                    		{
				                    			p_sReplaceDay += ", ";
				                    		}
				                    	}
				                    	p_sReplaceDay += "Tuesday";
				                    	replaceCount++;
				                    }
									if (solidWasteRoute.isWednesday)
				                    {
				                    	if (replaceCount>0)
				                    	{
				                    		if (replaceCount == selectedCount - 1)
				                    		{
				                    			p_sReplaceDay += " and ";
				                    		}
				                    		else
				                    		{
				                    			p_sReplaceDay += ", ";
				                    		}
				                    	}
				                    	p_sReplaceDay += "Wednesday";
				                    	replaceCount++;
				                    }
									if (solidWasteRoute.isThursday)
				                    {
				                    	if (replaceCount>0)
				                    	{
				                    		if (replaceCount == selectedCount - 1)
				                    		{
				                    			p_sReplaceDay += " and ";
				                    		}
				                    		else
				                    		{
				                    			p_sReplaceDay += ", ";
				                    		}
				                    	}
				                    	p_sReplaceDay += "Thursday";
				                    	replaceCount++;
				                    }
									if (solidWasteRoute.isFriday)
				                    {
				                    	if (replaceCount>0)
				                    	{
				                    		if (replaceCount == selectedCount - 1)
				                    		{
				                    			p_sReplaceDay += " and ";
				                    		}
				                    		else
				                    		{
				                    			p_sReplaceDay += ", ";
				                    		}
				                    	}
				                    	p_sReplaceDay += "Friday";
				                    	replaceCount++;
				                    }
									if (solidWasteRoute.isSaturday)
				                    {
										if (replaceCount>0)
				                    	{
				                    		if (replaceCount == selectedCount - 1)
				                    		{
				                    			p_sReplaceDay += " and ";
				                    		}
				                    		else
				                    		{
				                    			p_sReplaceDay += ", ";
				                    		}
				                    	}
				                    	p_sReplaceDay += "Saturday";
				                    	replaceCount++;
				                    }	
								}
							}
							
						}
						else
						{
							result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "SolidWasteRoute component is null in ReplaceDay().");
						}
						
					}
				}
				else
				{
					result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "SolidWasteRouteAddress component is null in ReplaceDay().");
				}
			}
			// Also covers a route loaded with no day flags set, not only a missing license or a
			// failed load.
			if (selectedCount == 0)
			{
				p_sReplaceDay = "unspecified day";
			}
			return result;
		}
	}
}
