/*
 * Declares plain data classes with public get/set properties and no behaviour. Property names such
 * as aff_code and co_last_name keep their lowercase and underscored form, so code that maps them
 * to outside data depends on these exact spellings. Most values are strings, dates and amounts
 * included; the only non-string properties are the bool flags on responseSave and User.
 */
using Newtonsoft.Json;
using System;
using System.Windows.Forms;

namespace BeldaTor
{
    public class Tree
    {
        public string idt_Code { get; set; }
        public string idt_Relation { get; set; }
        public string idt_Lib { get; set; }
    }
    public class Affaire
    {
        public string aff_code { get; set; }
        public string aff_name { get; set; }
        public string aff_display { get; set; }
        public string key { get; set; }
    }

    public class Contact
    {
        public string co_code { get; set; }
        public string co_last_name { get; set; }
        public string co_first_name { get; set; }
        public string co_display { get; set; }
        public string key { get; set; }
    }


    /// <summary>
    /// Pairs a document_uuid with an existing flag; nothing in the class ties the two values
    /// together or checks them.
    /// </summary>
    public class responseSave
    {
        public bool existing { get; set; }
        public string document_uuid { get; set; }
    }

    /// <summary>
    /// Holds mailAutoSave and isPrestation as bools beside string codes and one string per
    /// defaultXTree property, all left null or false until assigned.
    /// </summary>
    public class User
    {
        public string sys_Dep { get; set; }
        public string col_Code { get; set; }
        public string lg_Code { get; set; }
        public string sys_Year { get; set; }
        public string col_Lg { get; set; }
        public bool mailAutoSave { get; set; }
        public bool isPrestation { get; set; }
        public string refMail { get; set; }
        public string pathAttachements { get; set; }
        public string defaultWordTree { get; set; }
        public string defaultExcelTree { get; set; }
        public string defaultOutlookInTree { get; set; }
        public string defaultOutlookOutTree { get; set; }
        public string defaultPowerPTree { get; set; }
        public string defaultPdfTree { get; set; }
    }

    public class Collabo
    {
        public string col_code { get; set; }
        public string col_name { get; set; }
    }

    public class Tarif
    {
        public string tar_code { get; set; }
        public string tar_name { get; set; }
        public string tar_display { get; set; }
        public string tar_type { get; set; }
        public string tar_unit { get; set; }
    }

    public class MethodTarif
    {
        public string dd_code { get; set; }
        public string dd_label { get; set; }
    }


    /// <summary>
    /// Every field is a string, pre_Date, pre_Qty and pre_Amount included, so any parsing or
    /// formatting of dates and numbers has to happen outside this class.
    /// </summary>
    public class Prest
    {
        public string sys_Dep { get; set; }
        public string sys_Year { get; set; }
        public String aff_Code { get; set; }
        public String co_code { get; set; }
        public String co_Full { get; set; }
        public String col_Code { get; set; }
        public String pre_Date { get; set; }
        public String tar_Code { get; set; }
        public String tar_Name { get; set; }
        public String tar_Unit { get; set; }
        public String pre_Method_Tarif { get; set; }
        public String pre_Method_Tarif_Lock { get; set; }
        public String pre_Tarif { get; set; }
        public String pre_Urgent { get; set; }
        public String pre_Qty { get; set; }
        public String pre_Amount { get; set; }
        public String pre_Memo { get; set; }
        public String pre_to_Bill { get; set; }
    }
}
