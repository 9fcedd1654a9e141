/*
 * Builds a loadable family from an XML description and loads it into the active project. Create
 * removes any same-named families, opens a template from the add-in folder, and in one transaction
 * adds parameters, creates types with their values, optionally fills System 1–4 from the view
 * model, and builds geometry. It then loads the family, closes the family document unsaved,
 * renames the project copy and removes a symbol named Default. When placement is asked for, it
 * returns a symbol through familySymbol. The helpers find parameters by name, so parameters must
 * exist before values are set.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Obrobex.Model.Config.Models.Translations;
using Obrobex.Model.Revit.Data.ParameterData;
using Obrobex.Model.v01;
using Obrobex.RevitAddin.PCW;
using Zaltafen.Common;
using Zaltafen.Revit;
using Zaltafen.Revit.DB;
using Zaltafen.Revit.FailuresPreprocessors;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using FamilyParameter = Autodesk.Revit.DB.FamilyParameter;

namespace Obrobex.Model
{
    public class FamilyXmlR
    {
        /// <summary>
        /// Shared source for the user messages shown by Create.
        /// </summary>
        static CommonTranslation translation = new CommonTranslation();

        public static void AddElement(FamilyXml item, ElementXml element)
        {
            // Elements is created on first use, so a FamilyXml built in code may start with it
            // null.
            if (item.Elements == null)
            {
                item.Elements = new List<ElementXml>();
            }
            item.Elements.Add(element);
        }

        public static Result Create(ExternalCommandData commandData, string xml, bool promptForFamilyInstancePlacement, ref FamilySymbol familySymbol, PCWViewModel versoData = null, bool forceDelete = false)
        {
            familySymbol = null;
            Document document = commandData.Application.ActiveUIDocument.Document;
            // The target must be a project. In a family document the command shows a notice and
            // returns Cancelled before the XML is read.
            if (document.IsFamilyDocument)
            {
                UtilitiesZaltafenRevit.TaskDialogShow(translation.NotificationFamilyProject);
                return Result.Cancelled;
            }
            FamilyXml item = UtilitiesZaltafen.DeserializeXml(typeof(FamilyXml), xml) as FamilyXml;

            // Families named like item.Name are deleted first. forceDelete skips the question;
            // otherwise any answer but Yes cancels with the project unchanged.
            List<Element> foundFamilies = FilteredElementCollectorZaltafen.GetOfClass(document, typeof(Family), item.Name);
            if (foundFamilies.Count > 0)
            {
                if (forceDelete)
                {
                    FamilyDelete(document, foundFamilies);
                }
                else
                {
                    string message = translation.NotificationFamilyExists1 + " '" + item.Name + "' " + translation.NotificationFamilyExists2 + " " + translation.NotificationFamilyExists3;
                    TaskDialogResult r = TaskDialog.Show("Verso", message, TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No);
                    if (r != TaskDialogResult.Yes)
                    {
                        return Result.Cancelled;
                    }
                    // Deletion is committed in its own transaction before the template is opened,
                    // so if the build or load below fails, the old family is already gone.
                    FamilyDelete(document, foundFamilies);
                }
            }

            string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // The template is read from the RTF folder beside the add-in assembly. For Template
            // "Unit" the path is <assembly folder>\RTF\Unit.rft.
            string familyFileName = Path.Combine(path, "RTF", item.Template + ".rft");

            Document familyDocument = commandData.Application.Application.NewFamilyDocument(familyFileName);
            if (familyDocument == null)
            {
                throw new Exception("Cannot open family document");
            }
            FamilyManager familyManager = familyDocument.FamilyManager;
            try
            {
                using (Transaction transaction = new Transaction(familyDocument, "FamilyEdit"))
                {
                    transaction.Start();
                    FailureHandlingOptions failureHandlingOptions = transaction.GetFailureHandlingOptions();
                    // Failures raised in this transaction are passed to the DeleteAllWarnings
                    // preprocessor.
                    failureHandlingOptions.SetFailuresPreprocessor(new DeleteAllWarnings());
                    transaction.SetFailureHandlingOptions(failureHandlingOptions);
                    var fam = familyDocument.OwnerFamily;
                    fam.Name = item.Name;

                    // Parameters are added before any type is created, so the value loops below can
                    // find them by name. Names already in the template are skipped.
                    foreach (var p in item.FamilyParameters)
                    {
                        CreateFamilyParameter(familyManager, p);
                    }

                    if (!string.IsNullOrEmpty(item.FamilyTypeName))
                    {
                        string parametersDataFile = Path.Combine(path, "Data\\FamilyParametersData.xml");
                        // The file is read from Data\FamilyParametersData.xml beside the assembly.
                        // Every parameter in it is added, whether or not the XML gives it a value.
                        FamilyParametersData parametersData = UtilitiesZaltafen.DeserializeXml(parametersDataFile, typeof(FamilyParametersData)) as FamilyParametersData;
                        foreach (Obrobex.Model.Revit.Data.ParameterData.FamilyParameter p in parametersData.FamilyParameters)
                        {
                            // Enum fields are turned into their names, because CreateFamilyParameter
                            // matches group and type by string.
                            FamilyParameterXml pXml = new FamilyParameterXml() { Name = p.Name, BuiltInParameterGroup = p.BuiltInParameterGroup.ToString(), isInstance = p.IsInstance, ParameterType = p.ParameterType.ToString() };
                            CreateFamilyParameter(familyManager, pXml);
                        }

                        // NewType also makes the new type current, so every Set below writes into this
                        // type.
                        FamilyType newType = familyManager.NewType(item.FamilyTypeName);

                        foreach (ObjectParameter op in item.ObjectParameters)
                        {
                            // An exception while setting one parameter skips only that parameter, so
                            // one bad value does not abort the family.
                            try
                            {
                                Obrobex.Model.Revit.Data.ParameterData.FamilyParameter fp = parametersData.GetFamilyParameter(op.Name);
                                // Only object parameters listed in the data file are applied; the
                                // others are skipped silently.
                                if (fp == null) continue;
                                // An empty ValueString means a numeric value: ValueDouble is converted
                                // with the parameter's own unit type id before Set. A non-empty one is
                                // written as text through the string overload of Set.
                                if (string.IsNullOrEmpty(op.ValueString))
                                {
                                    FamilyTypeParameterValueXml pv = new FamilyTypeParameterValueXml() { ParameterName = op.Name, ValueDouble = op.ValueDouble, StorageType = "Double", Type = item.FamilyTypeName };
                                    if (pv.Type == null)
                                    {
                                        var key = from x in familyManager.Parameters.OfType<FamilyParameter>()
                                                  where x.Definition.Name == pv.ParameterName
                                                  select x;
                                        foreach (FamilyParameter p in key.ToList())
                                        {
                                            double value = UnitZaltafen.ConvertToAPI(pv.ValueDouble, p.GetUnitTypeId());
                                            familyManager.Set(p, value);
                                        }
                                    }
                                    else
                                    {
                                        if (pv.Type == newType.Name)
                                        {
                                            var key = from x in familyManager.Parameters.OfType<FamilyParameter>()
                                                      where x.Definition.Name == pv.ParameterName
                                                      select x;
                                            foreach (FamilyParameter p in key.ToList())
                                            {
                                                double value = UnitZaltafen.ConvertToAPI(pv.ValueDouble, p.GetUnitTypeId());
                                                familyManager.Set(p, value);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    var key = from x in familyManager.Parameters.OfType<FamilyParameter>()
                                              where x.Definition.Name == op.Name
                                              select x;
                                    foreach (FamilyParameter p in key.ToList())
                                    {
                                        familyManager.Set(p, op.ValueString);
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                /// invalid parameter
                            }
                        }

                        if (versoData != null)
                        {
                            // Integer instance parameters System 1 to System 4 are added if missing.
                            // They are then filled with the ids of the outdoor, supply, extract and
                            // exhaust air systems, in that order.
                            for (int x = 1; x <= 4; x++)
                            {
                                CreateFamilyParameterSystem(familyManager, x);
                            }
                            SetFamilyParameterSystem(familyManager, versoData, "PickOutdoorAirPressure", 1);
                            SetFamilyParameterSystem(familyManager, versoData, "PickSupplyAirPressure", 2);
                            SetFamilyParameterSystem(familyManager, versoData, "PickExtractAirPressure", 3);
                            SetFamilyParameterSystem(familyManager, versoData, "PickExhaustAirPressure", 4);
                        }
                    }




                    // Each type from the XML is created and made current in turn, then receives the
                    // values meant for it.
                    foreach (FamilyTypeXml ft in item.Types)
                    {
                        FamilyType newType = familyManager.NewType(ft.Name);

                        foreach (FamilyTypeParameterValueXml pv in item.FamilyTypeParameterValues)
                        {
                            // A value with no Type is written to every type as each one becomes
                            // current; a named value goes only to the type of that name. For example,
                            // with types A and B, a null-Type value is set on both, and a value with
                            // Type "B" only on B.
                            if (pv.Type == null)
                            {
                                var key = from x in familyManager.Parameters.OfType<FamilyParameter>()
                                          where x.Definition.Name == pv.ParameterName
                                          select x;
                                foreach (FamilyParameter p in key.ToList())
                                {
                                    double value = UnitZaltafen.ConvertToAPI(pv.ValueDouble, p.GetUnitTypeId());
                                    familyManager.Set(p, value);
                                }
                            }
                            else
                            {
                                if (pv.Type == newType.Name)
                                {
                                    var key = from x in familyManager.Parameters.OfType<FamilyParameter>()
                                              where x.Definition.Name == pv.ParameterName
                                              select x;
                                    foreach (FamilyParameter p in key.ToList())
                                    {
                                        double value = UnitZaltafen.ConvertToAPI(pv.ValueDouble, p.GetUnitTypeId());
                                        familyManager.Set(p, value);
                                    }
                                }
                            }
                        }
                    }

                    #region Elements

                    // Geometry is built last, inside the same transaction, from both element lists.
                    foreach (ElementXml ex in item.Elements)
                    {
                        ElementXmlR.Create(commandData, familyDocument, ex);
                    }
                    #endregion

                    #region Elements
                    foreach (ElementVerso ex in item.ElementsV01)
                    {
                        ElementXmlR.Create(commandData, familyDocument, ex);
                    }
                    #endregion

                    familyDocument.Regenerate();
                    transaction.Commit();
                }
            }
            catch
            {
                familyDocument.Close(false);
                throw;
            }


            Family family = null;
            try
            {
                // An InvalidOperationException from LoadFamily leaves family null, and Create
                // returns Failed. The finally block closes the family document without saving in
                // every case.
                family = familyDocument.LoadFamily(document);
            }
            catch (Autodesk.Revit.Exceptions.InvalidOperationException)
            {
                familySymbol = null;
            }
            finally
            {
                familyDocument.Close(false);
            }
            if (family == null)
            {
                return Result.Failed;
            }

            // The first symbol of the loaded family is found by family id, and its Family is used
            // from here on.
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(new FamilySymbolFilter(family.Id));
            FamilySymbol firstSymbol = collector.FirstElement() as FamilySymbol;
            family = firstSymbol.Family;

            ISet<ElementId> familySymbolIDS = null;
            using (Transaction t = new Transaction(document, "FamilyNameEdit"))
            {
                t.Start();
                // The project copy is given item.Name again. Then the first symbol named Default
                // is removed; the break means only one is deleted.
                family.Name = item.Name;
                document.Regenerate();

                familySymbolIDS = family.GetFamilySymbolIds();
                foreach (ElementId id in familySymbolIDS)
                {
                    FamilySymbol fs = family.Document.GetElement(id) as FamilySymbol;
                    if (fs.Name == "Default")
                    {
                        document.Delete(id);
                        break;
                    }
                }
                document.Regenerate();
                t.Commit();
            }

            // familySymbol is set only when placement is requested, to whichever symbol the id set
            // yields first. Otherwise it stays null even on success.
            if (promptForFamilyInstancePlacement)
            {
                familySymbolIDS = family.GetFamilySymbolIds();
                foreach (ElementId id in familySymbolIDS)
                {
                    familySymbol = family.Document.GetElement(id) as FamilySymbol;
                    break;
                }
            }
            return Result.Succeeded;
        }

        public static void FamilyDelete(Document document, List<Element> foundFamilies)
        {
            // All listed families are deleted in one transaction, so the deletions commit
            // together. If one Delete throws, the uncommitted transaction is rolled back when it
            // is disposed.
            using (Transaction transaction = new Transaction(document, "FamilyDelete"))
            {
                transaction.Start();
                foreach (var item in foundFamilies)
                {
                    document.Delete(item.Id);
                }
                document.Regenerate();
                document.Regenerate();
                transaction.Commit();
            }
        }

        private static void SetFamilyParameterSystem(FamilyManager familyManager, PCWViewModel versoData, string msName, int index)
        {
            PCWViewModelItem ms = versoData.GetMechanicalSystem(msName);
            // When the view model has no system of this name, the parameter is left unset.
            if (ms != null)
            {
                // Index 2, for example, targets "System 2", which receives the integer id of the
                // system's Revit element.
                string parameterName = "System " + index.ToString();
                var key = from x in familyManager.Parameters.OfType<FamilyParameter>()
                          where x.Definition.Name == parameterName
                          select x;
                foreach (var p in key.ToList())
                {
                    familyManager.Set(p, (ms.RevitObject as Element).Id.IntegerValue);
                }
            }
        }

        private static void CreateFamilyParameterSystem(FamilyManager familyManager, int i)
        {
            string name = "System " + i.ToString();
            var key = from x in familyManager.Parameters.OfType<FamilyParameter>()
                      where x.Definition.Name == name
                      select x;
            // The parameter is added only if no parameter of that name exists, so repeated calls
            // have no further effect.
            if (key.ToList().Count == 0)
            {
                ForgeTypeId group = new ForgeTypeId();
                var spec = SpecTypeId.Int.Integer;
                // It is added as an instance parameter of integer spec with an empty group id.
                familyManager.AddParameter(name, group, spec, true);
            }
        }

        private static void CreateFamilyParameter(FamilyManager familyManager, FamilyParameterXml p)
        {
            var key = from x in familyManager.Parameters.OfType<FamilyParameter>()
                      where x.Definition.Name == p.Name
                      select x;
            // Existing names are left as they are, with no check that their group or type match p.
            if (key.ToList().Count == 0)
            {
                // The string pair chooses group and spec. For example, PG_ELECTRICAL with
                // ElectricalPower adds an Electrical parameter of ElectricalPower spec.
                // PG_MECHANICAL always gets Flow, whatever ParameterType says. Any unmatched pair
                // adds nothing and raises no error.
                switch (p.BuiltInParameterGroup)
                {
                    case "PG_MECHANICAL_AIRFLOW":
                        switch (p.ParameterType)
                        {
                            case "HVACAirflow":
                                familyManager.AddParameter(p.Name, GroupTypeId.MechanicalAirflow, SpecTypeId.AirFlow, p.isInstance);
                                break;

                            case "HVACPressure":
                                familyManager.AddParameter(p.Name, GroupTypeId.MechanicalAirflow, SpecTypeId.HvacPressure, p.isInstance);
                                break;
                        }
                        break;

                    case "PG_MECHANICAL":
                        familyManager.AddParameter(p.Name, GroupTypeId.Mechanical, SpecTypeId.Flow, p.isInstance);
                        break;

                    case "PG_ELECTRICAL":
                        switch (p.ParameterType)
                        {
                            case "ElectricalCurrent":
                                familyManager.AddParameter(p.Name, GroupTypeId.Electrical, SpecTypeId.Current, p.isInstance);
                                break;

                            case "ElectricalPotential":
                                familyManager.AddParameter(p.Name, GroupTypeId.Electrical, SpecTypeId.ElectricalPotential, p.isInstance);
                                break;

                            case "ElectricalFrequency":
                                familyManager.AddParameter(p.Name, GroupTypeId.Electrical, SpecTypeId.ElectricalFrequency, p.isInstance);
                                break;

                            case "ElectricalPower":
                                familyManager.AddParameter(p.Name, GroupTypeId.Electrical, SpecTypeId.ElectricalPower, p.isInstance);
                                break;
                        }
                        break;

                    case "PG_IDENTITY_DATA":
                        switch (p.ParameterType)
                        {
                            case "Text":
                                familyManager.AddParameter(p.Name, GroupTypeId.IdentityData, SpecTypeId.String.Text, p.isInstance);
                                break;
                            case "Mass":
                                familyManager.AddParameter(p.Name, GroupTypeId.IdentityData, SpecTypeId.Mass, p.isInstance);
                                break;
                            case "Currency":
                                familyManager.AddParameter(p.Name, GroupTypeId.IdentityData, SpecTypeId.Currency, p.isInstance);
                                break;
                        }
                        break;
                }
            }

        }
    }
}
