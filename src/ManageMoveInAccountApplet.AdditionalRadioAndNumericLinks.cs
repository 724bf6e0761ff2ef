/*
 * Builds the web controls for two kinds of move-in service fields on the DynamicGUI passed in.
 * Garbage items become grouped radio buttons, and quantity items become labelled numeric edit
 * boxes with an optional total box. Each method loads its items through a component, filtered by
 * the field key and ordered by DisplayOrder, and adds a group area. Before adding controls, it
 * points the GUI's current parent at the group area or at a text template. Both methods use the
 * DataTable kept in state under m_SVQuantityTable: the radio builder reads saved selections from
 * it, and the numeric builder adds one row per edit box. Results are gathered with +=, and most
 * later steps are skipped once the result is no longer a success.
 */
#region System Namespaces

using System;
using System.Data;

#endregion System Namespaces

#region Welririx Namespaces

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

#endregion Welririx Namespaces

namespace Welririx.Billing
{
  #region ManageMoveInAccountApplet

  ///<summary>
  /// Service/in.CSMoveInTemplate/ManageMoveInAccountApplet/
  ///</summary>
  public partial class ManageMoveInAccountApplet : ChildVisualApplet
  {
    #region LoadAdditionalGarbageRadioLinks

    /// <summary>
    /// This method first loads the GarbageItem collection for the given garbage field key.
    /// Then it adds a Group Area to group all the GarbageItems for a garbage field.
    /// Then for each GarbageItem it adds a radioButton, if the state value contains the GarbageItemKey
    /// (or the item is the default) then makes the RadioButton checked; the Select Rule is attached as handler.
    /// After that it loads the help links and text if any into a TextTemplate.
    /// </summary>
    private Result LoadAdditionalGarbageRadioLinks(IGarbageField p_objGarbageField,
                                                   DynamicGUI p_dgGarbageService,
                                                   int p_iServiceOptionKey,
                                                   int p_iControlIdCount)
    {
      // res collects every later result through +=. The IsSuccess checks below stop further
      // building once it fails, but the method still returns it rather than throwing.
      Result res = Result.Success;

      // A null component, not an exception, is what leads to the else branch at the end, which
      // adds a critical NULLComponent result.
      IGarbageItemCollection colGarbageItems = NewComponent(m_GARBAGEITEMSMoniker, CurrentUser) as IGarbageItemCollection;
      if (colGarbageItems != null)
      {
        // Only items of this garbage field are loaded, in DisplayOrder, so the radio buttons
        // appear in that order.
        colGarbageItems.GarbageField = p_objGarbageField.GarbageFieldKey;
        colGarbageItems.SetOrderBy("DisplayOrder", OrderByDirection.Ascending);
        res += colGarbageItems.Load();
        if (res.IsSuccess)
        {
          // Resetting to the default parent first adds the group area at the top level rather than
          // under whatever parent an earlier call left set.
          p_dgGarbageService.SetToDefaultParent();
          // The id joins the literal, the control count and the field key with no separator.
          // SetParent below rebuilds the same string, so the two must stay identical.
          res += p_dgGarbageService.AddGroupArea("gaGarbageItemsAdditional" + p_iControlIdCount + p_objGarbageField.GarbageFieldKey, DynamicGUI.ControlAlignment.Left, true);
          if (res.IsSuccess)
          {
            p_dgGarbageService.SetParent("gaGarbageItemsAdditional" + p_iControlIdCount + p_objGarbageField.GarbageFieldKey);
            foreach (IGarbageItem objGarbageItem in colGarbageItems)
            {
              // This is reset on every pass because the help section at the end of the loop body
              // moves the parent into the item's text template. Without it, the next radio button
              // would go inside the previous item's help template.
              p_dgGarbageService.SetParent("gaGarbageItemsAdditional" + p_iControlIdCount + p_objGarbageField.GarbageFieldKey);
              //include the add radio button as well
              DataTable dtQty = GetStateValue(m_SVQuantityTable) as DataTable;
              if (dtQty != null)
              {
                // The first query asks whether any item of this field, for this control count, is
                // saved as selected with FieldType 'G'.
                DataRow[] dataRows = dtQty.Select("FieldKey = '" + p_objGarbageField.GarbageFieldKey + "' AND Selected = 'Y' AND Key = '" + p_iControlIdCount + "' AND FieldType = 'G'");
                // When a saved selection exists for this field, it alone decides which button is
                // checked and IsDefault is ignored. Only when nothing is saved does the default
                // item start checked.
                if (dataRows.Length > 0)
                {
                  // This narrows the query to the current item. For example, field 15, item 7 and
                  // count 2 match a row with FieldKey 15, ItemKey 7, Key 2, Selected 'Y' and
                  // FieldType 'G'.
                  DataRow[] dataRows1 = dtQty.Select("FieldKey = '" + p_objGarbageField.GarbageFieldKey + "' AND ItemKey = '" + objGarbageItem.GarbageItemKey + "' AND Key = '" + p_iControlIdCount + "' AND Selected = 'Y' AND FieldType = 'G'");
                  if (dataRows1.Length > 0)
                  {
                    // Every item shares the group name, control count and field key apart by a
                    // comma, so the buttons are mutually exclusive. The control id is comma separated: count,
                    // item key, field key. Width is 8 per character plus 15, so a 10 character
                    // text gives 95.
                    res += p_dgGarbageService.AddRadioButton("rbGarbageItemAdditional," + p_iControlIdCount + "," + objGarbageItem.GarbageItemKey + "," + p_objGarbageField.GarbageFieldKey, objGarbageItem.RadioButtonText, objGarbageItem.RadioButtonText.Length * 8 + 15, true, "OnGarbageRadioSelectRule", "GarbageItemAdditional" + p_iControlIdCount + "," + p_objGarbageField.GarbageFieldKey, DynamicGUI.ControlAlignment.BottomCenter, true);
                  }
                  else
                  {
                    // This is the same button as above, left unchecked because another item of
                    // this field is the saved choice.
                    res += p_dgGarbageService.AddRadioButton("rbGarbageItemAdditional," + p_iControlIdCount + "," + objGarbageItem.GarbageItemKey + "," + p_objGarbageField.GarbageFieldKey, objGarbageItem.RadioButtonText, objGarbageItem.RadioButtonText.Length * 8 + 15, false, "OnGarbageRadioSelectRule", "GarbageItemAdditional" + p_iControlIdCount + "," + p_objGarbageField.GarbageFieldKey, DynamicGUI.ControlAlignment.BottomCenter, true);
                  }

                }
                else if (objGarbageItem.IsDefault)
                {
                  // Nothing is saved for this field, so the item flagged as default is checked.
                  res += p_dgGarbageService.AddRadioButton("rbGarbageItemAdditional," + p_iControlIdCount + "," + objGarbageItem.GarbageItemKey + "," + p_objGarbageField.GarbageFieldKey, objGarbageItem.RadioButtonText, objGarbageItem.RadioButtonText.Length * 8 + 15, true, "OnGarbageRadioSelectRule", "GarbageItemAdditional" + p_iControlIdCount + "," + p_objGarbageField.GarbageFieldKey, DynamicGUI.ControlAlignment.BottomCenter, true);
                }
                else
                {
                  res += p_dgGarbageService.AddRadioButton("rbGarbageItemAdditional," + p_iControlIdCount + "," + objGarbageItem.GarbageItemKey + "," + p_objGarbageField.GarbageFieldKey, objGarbageItem.RadioButtonText, objGarbageItem.RadioButtonText.Length * 8 + 15, false, "OnGarbageRadioSelectRule", "GarbageItemAdditional" + p_iControlIdCount + "," + p_objGarbageField.GarbageFieldKey, DynamicGUI.ControlAlignment.BottomCenter, true);
                }
              }

              //GarbageItem Helps
              IGarbageItemHelpCollection colGarbageItemHelps = NewComponent(m_GARBAGEITEMHELPSMoniker, CurrentUser) as IGarbageItemHelpCollection;
              // A help collection is created and loaded for each item, so every item issues its
              // own Load.
              if (colGarbageItemHelps != null)
              {
                colGarbageItemHelps.GarbageItem = objGarbageItem.GarbageItemKey;
                colGarbageItemHelps.SetOrderBy("DisplayOrder", OrderByDirection.Ascending);
                res += colGarbageItemHelps.Load();
                // This checks the accumulated result. An earlier failure in this call therefore
                // skips the help section for this and all later items, while their radio buttons
                // are still added.
                if (res.IsSuccess)
                {
                  // One text template per item, 380 wide and bottom aligned, holds that item's
                  // help labels. Its id joins count and item key without a separator.
                  res += p_dgGarbageService.AddTextTemplate("ttGarbageFieldItemAdditional" + p_iControlIdCount + objGarbageItem.GarbageItemKey, NullDefault.StringDefault, 380, DynamicGUI.ControlAlignment.Bottom, false);
                  if (res.IsSuccess)
                  {
                    // Help labels go inside this template, which is why the parent is reset to the
                    // group area at the top of the loop.
                    p_dgGarbageService.SetParent("ttGarbageFieldItemAdditional" + p_iControlIdCount + objGarbageItem.GarbageItemKey);
                    // Placeholder numbering starts at NullDefault.IntDefault and rises by one per
                    // help record.
                    int iHelpIndex = NullDefault.IntDefault;
                    String strHelpTemplate = "{" + iHelpIndex + "}";
                    foreach (IGarbageItemHelp objGarbageItemHelp in colGarbageItemHelps)
                    {
                      // The text is set before each label is added and extended afterwards, so
                      // after the k-th label the template holds k placeholders. With base b, three
                      // records give "{b} {b+1} {b+2}". With no records, the text stays
                      // NullDefault.StringDefault.
                      p_dgGarbageService.SetTextTemplateText("ttGarbageFieldItemAdditional" + p_iControlIdCount + objGarbageItem.GarbageItemKey, strHelpTemplate);
                      // The label id carries the help key and, after an underscore, the knowledge
                      // base key. The text is wrapped in a green font tag, and clicking it goes to
                      // OnClickHelpLink.
                      res += p_dgGarbageService.AddLabel("lblGarbageItemHelpAdditional" + p_iControlIdCount + objGarbageItemHelp.GarbageItemHelpKey + "_" + objGarbageItemHelp.KnowledgeBase.KnowledgeBaseKey, "<Font Color = Green>" + objGarbageItemHelp.HelpLinkText + "</Font>", "OnClickHelpLink", true, DynamicGUI.ControlAlignment.BottomCenter, false, 0, NullDefault.StringDefault, true);
                      iHelpIndex++;
                      strHelpTemplate = strHelpTemplate + " " + "{" + iHelpIndex + "}";
                    }
                  }
                }
              }
              else
              {
                // This is added to res. Once res is no longer a success, the help sections of
                // later items are skipped as well.
                res += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Critical, "GarbageItemHelp Collection component is null in LoadAdditionalGarbageRadioLinks().");
              }
            }// end foreach Garbage Item
          }
        }
      }
      else
      {
        res += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Critical, "GarbageItem Collection component is null in LoadAdditionalGarbageRadioLinks().");
      }
      // Controls added before a failure stay on the GUI. The caller only learns of the failure
      // through this result.
      return res;
    }
    #endregion LoadAdditionalGarbageRadioLinks

    #region LoadQuantityNumericLinks

    /// <summary>
    /// This method first loads the QuantityItem collection for the given quantity field key.
    /// Then it adds a Group Area to group all the QuantityItems for a quantity field.
    /// Then for each QuantityItem it adds a textTemplate for alignment and puts a label and then a textbox
    /// The label width is calculated from the maximum text length of QuantityItems.
    /// If the field has a total text, a total textbox with the sum of the minimum quantities is added last.
    /// After that it loads the help links and text if any into a TextTemplate.
    /// </summary>
    private Result LoadQuantityNumericLinks(IQuantityField p_objQuantityField,
                                            DynamicGUI p_dgQuantityService,
                                            int p_iServiceOptionKey)
    {
      Result res = Result.Success;
      //load the components object 
      IQuantityItemCollection colQuantityItems = NewComponent(m_QUANTITYITEMSMoniker, CurrentUser) as IQuantityItemCollection;
      if (colQuantityItems != null)
      {
        // Items of this quantity field load in DisplayOrder. That order sets both the row order
        // and the position number written into each edit box id.
        colQuantityItems.QuantityField = p_objQuantityField.QuantityFieldKey;
        colQuantityItems.SetOrderBy("DisplayOrder", OrderByDirection.Ascending);
        res += colQuantityItems.Load();
        if (res.IsSuccess)
        {
          // The full item count goes into every edit box id, even if building stops before all
          // items are added.
          int iQuantityItems = colQuantityItems.Count;
          int iMinimumTotal = NullDefault.IntDefault;
          int iQuantityRange = NullDefault.IntDefault;
          int iTextBoxMaxLength = NullDefault.IntDefault;
          // This stays at NullDefault.IntDefault unless the field has total text, in which case
          // the loop sets it to 1.
          int iItemsHasTotal = NullDefault.IntDefault;

          //loop thru the quantity Items to figure out string length for edit boxes
          foreach (IQuantityItem objQuantityItem in colQuantityItems)
          {
            // Finds the longest NumericFieldText among all items, before any control is added.
            if (iTextBoxMaxLength < objQuantityItem.NumericFieldText.Length)
            {
              iTextBoxMaxLength = objQuantityItem.NumericFieldText.Length;
            }
          }
          //Set a fixed  width if string length is pretty high
          if (iTextBoxMaxLength > 25)
          {
            // Up to 25 characters, the width is 7 per character plus 50, so 20 gives 190. Above 25
            // it is 7 per character alone, so 30 gives 210; near the limit, 25 gives 225 and 26
            // gives 182.
            iTextBoxMaxLength = iTextBoxMaxLength * 7;
          }
          else
          {
            iTextBoxMaxLength = iTextBoxMaxLength * 7 + 50;
          }

          // The group area goes under whatever parent is current on entry, since the GUI is not
          // reset to the default parent here.
          res += p_dgQuantityService.AddGroupArea("gaQuantityItems" + p_objQuantityField.QuantityFieldKey, DynamicGUI.ControlAlignment.Left, true);

          //foreach loop to iterate thru QuantityItems
          if (res.IsSuccess)
          {
            p_dgQuantityService.SetParent("gaQuantityItems" + p_objQuantityField.QuantityFieldKey);
            foreach (IQuantityItem objQuantityItem in colQuantityItems)
            {
              // This is reset each pass because the item's text templates below move the parent
              // away from the group area.
              p_dgQuantityService.SetParent("gaQuantityItems" + p_objQuantityField.QuantityFieldKey);

              // Every item's label template gets the same width from the longest text, so the edit
              // boxes that follow line up in one column.
              res += p_dgQuantityService.AddTextTemplate("ttNumericText" + objQuantityItem.QuantityItemKey, NullDefault.StringDefault, iTextBoxMaxLength, DynamicGUI.ControlAlignment.Left, true);
              if (res.IsSuccess)
              {
                p_dgQuantityService.SetParent("ttNumericText" + objQuantityItem.QuantityItemKey);
                // A single placeholder {0} gives the label its slot in the template.
                res += p_dgQuantityService.SetTextTemplateText("ttNumericText" + objQuantityItem.QuantityItemKey, "{0}");
                if (res.IsSuccess)
                {
                  // Twelve non-breaking spaces indent the item text inside the label.
                  res += p_dgQuantityService.AddLabel("lblNumbericText" + objQuantityItem.QuantityItemKey, "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;" + objQuantityItem.NumericFieldText, NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.BottomCenter, false, 0, NullDefault.StringDefault, true);
                  if (res.IsSuccess)
                  {
                    // This is counted only after the label was added, so the running total and
                    // position cover only items built so far. For example, minimums 1, 2 and 0 add
                    // 3 to iMinimumTotal.
                    iMinimumTotal = iMinimumTotal + objQuantityItem.MinumumQuantity;
                    iQuantityRange++;
                    // The edit box goes straight into the group area beside the label template.
                    // Its id, ebRange{position}_{service option}_{item count}_{total flag}, is
                    // also the EditBoxId key of the state row below. A maximum of 0 is passed as
                    // "999", and the minimum serves as the initial text.
                    p_dgQuantityService.SetParent("gaQuantityItems" + p_objQuantityField.QuantityFieldKey);

                    //calculate whether it has a total
                    if (p_objQuantityField.TotalFieldText != NullDefault.StringDefault)
                    {
                      // Because this is set before each edit box, every edit box id of a field
                      // with total text ends in 1.
                      iItemsHasTotal = 1;
                    }

                    //attach control script to the quantity edit box
                    res += p_dgQuantityService.AddEditBox("ebRange" + iQuantityRange + "_" + p_iServiceOptionKey + "_" + iQuantityItems + "_" + iItemsHasTotal, 50, 3, true, Converter.CastToString(objQuantityItem.MinumumQuantity), true, EditBox.TextFormats.Numeric, Converter.CastToString(objQuantityItem.MinumumQuantity), ((Converter.CastToString(objQuantityItem.MaximumQuantity) == "0") ? "999" : Converter.CastToString(objQuantityItem.MaximumQuantity)), "OnNumericValueChange", true, DynamicGUI.ControlAlignment.BottomCenter, false);
                  }

                  if (res.IsSuccess)
                  {
                    DataTable dtQty = GetStateValue(m_SVQuantityTable) as DataTable;
                    if (dtQty != null)
                    {
                      // This looks for an existing state row with this exact edit box id.
                      DataRow[] dataRows = dtQty.Select("EditBoxId = 'ebRange" + iQuantityRange + "_" + p_iServiceOptionKey + "_" + iQuantityItems + "_" + iItemsHasTotal + "' ");
                      // A row is added only when none exists, so rebuilding the controls leaves an
                      // existing row and its values untouched.
                      if (dataRows.Length == 0)
                      {
                        // The values follow the table's column order: field key, item key, type
                        // "Q", two "A" flags, -1, the item's minimum and the edit box id.
                        dtQty.Rows.Add(new object[] {
                                                                objQuantityItem.QuantityField.QuantityFieldKey, 
                                                                objQuantityItem.QuantityItemKey, 
                                                                "Q", 
                                                                "A", 
                                                                "A", 
                                                                -1, 
                                                                objQuantityItem.MinumumQuantity, 
                                                                "ebRange" + iQuantityRange + "_" + p_iServiceOptionKey + "_" + iQuantityItems + "_" + iItemsHasTotal
                                                              });
                      }
                    }
                    // A second template, 360 wide and bottom aligned, holds the range label, the
                    // min/max label and the help links for this item.
                    res += p_dgQuantityService.AddTextTemplate("ttQuantityFieldItem" + objQuantityItem.QuantityItemKey, NullDefault.StringDefault, 360, DynamicGUI.ControlAlignment.Bottom, false);
                  }

                  if (res.IsSuccess)
                  {
                    p_dgQuantityService.SetParent("ttQuantityFieldItem" + objQuantityItem.QuantityItemKey);
                    // iColumnIndex numbers the placeholders, and strCurly collects them as each
                    // label of this template is added.
                    String strRangeText = NullDefault.StringDefault;
                    int iColumnIndex = NullDefault.IntDefault;
                    String strCurly = NullDefault.StringDefault;

                    // With minimum 1 and maximum 5 the red text reads "( 1-5 )". A maximum of 0
                    // reads "( 1-? )".
                    if (p_objQuantityField.IsShowMinMaxRange)
                    {
                      strCurly = "{" + iColumnIndex + "}";
                      strRangeText = strRangeText + "( " + objQuantityItem.MinumumQuantity + "-";
                      if (objQuantityItem.MaximumQuantity > 0)
                      {
                        strRangeText = strRangeText + objQuantityItem.MaximumQuantity + " )";
                      }
                      else
                      {
                        strRangeText = strRangeText + "? )";
                      }
                      res += p_dgQuantityService.SetTextTemplateText("ttQuantityFieldItem" + objQuantityItem.QuantityItemKey, strCurly);
                      if (res.IsSuccess)
                      {
                        res += p_dgQuantityService.AddLabel("lblRangeText" + objQuantityItem.QuantityItemKey, "<Font Color = Red >" + strRangeText + "</Font>", NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.BottomCenter, false, 0, NullDefault.StringDefault, true);

                        // The index advances only when the range label was added, so the next
                        // placeholder number follows on without a gap.
                        iColumnIndex++;
                      }
                    }

                    if (res.IsSuccess)
                    {
                      // The min/max placeholder is appended directly after the range placeholder,
                      // with no space. Without a range it is the first placeholder.
                      strCurly = strCurly + "{" + iColumnIndex + "}";
                      res += p_dgQuantityService.SetTextTemplateText("ttQuantityFieldItem" + objQuantityItem.QuantityItemKey, strCurly);
                      //adds Minimum/Maximum Quantity as a hidden label
                      if (res.IsSuccess)
                      {
                        // The id pairs with the edit box through the same position and service
                        // option. The text is "min_max", for example "1_0" when no maximum is set.
                        res += p_dgQuantityService.AddLabel("lblMinMaxRange" + iQuantityRange + "_" + p_iServiceOptionKey, objQuantityItem.MinumumQuantity + "_" + objQuantityItem.MaximumQuantity, NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.BottomCenter, false, 0, NullDefault.StringDefault, false);

                        iColumnIndex++;
                      }
                    }

                    //QuantityItemHelp Collection

                    IQuantityItemHelpCollection colQuantityItemHelps = NewComponent(m_QUANTITYITEMHELPSMoniker, CurrentUser) as IQuantityItemHelpCollection;
                    // Help records load per item, in DisplayOrder, into the same template after
                    // the range and min/max labels.
                    if (colQuantityItemHelps != null)
                    {
                      colQuantityItemHelps.QuantityItem = objQuantityItem.QuantityItemKey;
                      colQuantityItemHelps.SetOrderBy("DisplayOrder", OrderByDirection.Ascending);
                      res += colQuantityItemHelps.Load();
                      if (res.IsSuccess)
                      {
                        foreach (IQuantityItemHelp objQuantityItemHelp in colQuantityItemHelps)
                        {
                          // One more space-separated placeholder is appended per help label, in
                          // step with iColumnIndex, so each label has its own slot in the template.
                          strCurly = strCurly + " " + "{" + iColumnIndex + "}";
                          res += p_dgQuantityService.SetTextTemplateText("ttQuantityFieldItem" + objQuantityItem.QuantityItemKey, strCurly);

                          // As with the garbage help links, the id joins the help key and
                          // knowledge base key with an underscore, and clicks go to
                          // OnClickHelpLink.
                          res += p_dgQuantityService.AddLabel("lblQuantityItemHelp" + objQuantityItemHelp.QuantityItemHelpKey + "_" + objQuantityItemHelp.KnowledgeBase.KnowledgeBaseKey, "<Font Color = Green >" + objQuantityItemHelp.HelpLinkText + "</Font>", "OnClickHelpLink", true, DynamicGUI.ControlAlignment.BottomCenter, false, 0, NullDefault.StringDefault, true);

                          iColumnIndex++;
                        }
                      }
                    }
                    else
                    {
                      // This is added to res, so the total section after the loop is skipped once
                      // res fails.
                      res += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Critical, "QuantityItemHelp Collection component is null in LoadQuantityNumericLinks().");
                    }
                  }
                }
              }
            }
          }
          //QuantityField total if any
          //calculations are made at the top
          if (p_objQuantityField.TotalFieldText != NullDefault.StringDefault && res.IsSuccess)
          {
            // This runs after the loop, so the total row sits below all items. It is skipped when
            // the field has no total text or when any earlier step failed.
            p_dgQuantityService.SetParent("gaQuantityItems" + p_objQuantityField.QuantityFieldKey);
            string strQuantityTotal = "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;" + p_objQuantityField.TotalFieldText + "&nbsp;";
            // It uses the same width as the item label templates, so the total label lines up with
            // the item labels.
            res += p_dgQuantityService.AddTextTemplate("ttQuantityTotalText" + p_iServiceOptionKey, NullDefault.StringDefault, iTextBoxMaxLength, DynamicGUI.ControlAlignment.Left, true);
            if (res.IsSuccess)
            {
              p_dgQuantityService.SetParent("ttQuantityTotalText" + p_iServiceOptionKey);
              res += p_dgQuantityService.SetTextTemplateText("ttQuantityTotalText" + p_iServiceOptionKey, "{0}");

              if (res.IsSuccess)
              {
                // This label id uses the field key, while the surrounding templates and total box
                // use the service option key.
                res += p_dgQuantityService.AddLabel("lblTotalText" + p_objQuantityField.QuantityFieldKey, strQuantityTotal, NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.BottomCenter, false, 0, NullDefault.StringDefault, true);

                if (res.IsSuccess)
                {

                  // The total box is placed in the group area beside the total label, with
                  // iMinimumTotal from the loop as its starting text. No bounds or change handler
                  // are passed.
                  p_dgQuantityService.SetParent("gaQuantityItems" + p_objQuantityField.QuantityFieldKey);

                  // This stays NullDefault.StringDefault unless the field shows its range. It is
                  // built like the item range from the field's own minimum and maximum, for
                  // example "( 2-? )" when the maximum is 0.
                  String strTotalRange = NullDefault.StringDefault;
                  if (p_objQuantityField.IsShowMinMaxRange)
                  {
                    strTotalRange = "( " + p_objQuantityField.MinimumQuantity + "-";
                    if (p_objQuantityField.MaximumQuantity > 0)
                    {
                      strTotalRange = strTotalRange + p_objQuantityField.MaximumQuantity + " )";
                    }
                    else
                    {
                      strTotalRange = strTotalRange + "? )";
                    }
                  }

                  //attach control script to total Quantity if any
                  res += p_dgQuantityService.AddEditBox("ebTotal_" + p_iServiceOptionKey, 37, 3, true, Converter.CastToString(iMinimumTotal), false, EditBox.TextFormats.Numeric, NullDefault.StringDefault, NullDefault.StringDefault, NullDefault.StringDefault, false, DynamicGUI.ControlAlignment.BottomCenter, false);

                  // Only this first check gates the range template. The three calls inside are not
                  // checked one by one; their results are only added to res.
                  if (res.IsSuccess)
                  {
                    //create TextTemplate for EditBox and Range Text
                    res += p_dgQuantityService.AddTextTemplate("ttQuantityTotal" + p_iServiceOptionKey, NullDefault.StringDefault, 360, DynamicGUI.ControlAlignment.Bottom, false);
                    p_dgQuantityService.SetParent("ttQuantityTotal" + p_iServiceOptionKey);
                    res += p_dgQuantityService.SetTextTemplateText("ttQuantityTotal" + p_iServiceOptionKey, "{0}");
                    res += p_dgQuantityService.AddLabel("lblTotalRange" + p_iServiceOptionKey, "<Font Color = Red >" + strTotalRange + "</Font>", NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.BottomCenter, false, 0, NullDefault.StringDefault, true);
                  }
                }
              }
            }
          }
        }
      }
      else
      {
        res += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Critical, "QuantityItem Collection component is null in LoadQuantityNumericLinks().");
      }
      // Returned to the caller, which decides how to treat a failure. Controls added before it
      // remain on the GUI.
      return res;
    }
    #endregion LoadQuantityNumericLinks
  }
  #endregion ManageMoveInAccountApplet
}
