/*
 * Builds a Revit family from an XML description and loads it into the active project document.
 * Create deserializes the XML and deletes any existing family with the same name, either directly
 * when forced or after a Yes/No dialog. It then opens a new family document from a template stored
 * beside the executing assembly and, in one transaction, adds parameters, types with their values,
 * and geometry elements through ElementXmlR. The family document is closed whether loading
 * succeeds or not. A second transaction in the project then renames the loaded family and removes
 * its "Default" symbol. The parameter helpers check names first, so a name already in the family
 * is never added twice.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Obrobex.Model.Config;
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
using FamilyParameter = Autodesk.Revit.DB.FamilyParameter;

namespace Obrobex.Model
{
    public class FamilyXmlR
    {
        /// <summary>
        /// Shared by every call; it supplies the text for the notification and confirmation dialogs
        /// shown by Create.
        /// </summary>
        static CommonTranslation translation = new CommonTranslation();

        /// <summary>
		/// Add element to FamilyXml
		/// </summary>
		public static void AddElement(FamilyXml item, ElementXml element)
        {
            // A freshly deserialized item can have no list yet, so the first added element creates
            // it.
            if (item.Elements == null)
            {
                item.Elements = new List<ElementXml>();
            }
            item.Elements.Add(element);
        }

        /// <summary>
        /// Returns Cancelled when the active document is a family document or the user declines to
        /// replace an existing family. Returns Failed when loading throws InvalidOperationException
        /// or yields no family, and Succeeded otherwise. Any exception while building the family is
        /// rethrown after the family document is closed unsaved. familySymbol stays null unless
        /// promptForFamilyInstancePlacement is true and loading succeeds.
        /// </summary>
        public static Result Create(ExternalCommandData commandData, string xml, bool promptForFamilyInstancePlacement, out FamilySymbol familySymbol, PCWViewModel versoData = null, bool forceDelete = false)
        {
            familySymbol = null;

            Document document = commandData.Application.ActiveUIDocument.Document;
            // The new family has to be loaded into a project, so a family document is rejected
            // before anything is changed.
            if (document.IsFamilyDocument)
            {
                UtilitiesZaltafenRevit.TaskDialogShow(translation.NotificationFamilyProject);
                return Result.Cancelled;
            }
            FamilyXml familyXml = UtilitiesZaltafen.DeserializeXml(typeof(FamilyXml), xml) as FamilyXml;
            // Existing families that match the XML family name; any match must be removed before
            // the new one can be loaded under that name.
            List<Element> foundFamilies = FilteredElementCollectorZaltafen.GetOfClass(document, typeof(Family), familyXml.Name);
            if ( foundFamilies.Count > 0)
            {
                if (forceDelete)
                {
                    // forceDelete skips the dialog and removes the matches at once.
                    FamilyDelete(document, foundFamilies);
                }
                else
                {

                    string message = translation.NotificationFamilyExists1 + " '" + familyXml.Name + "' " +
                                      translation.NotificationFamilyExists2 + " "+ translation.NotificationFamilyExists3;
                    TaskDialogResult result = TaskDialog.Show("Verso", message, TaskDialogCommonButtons.No | TaskDialogCommonButtons.Yes);
                    if (result == TaskDialogResult.Yes)
                    {
                        FamilyDelete(document, foundFamilies);
                    }
                    else
                    {
                        return Result.Cancelled;
                    }
                }
            }

			string sExecutingPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // The template is resolved as <assembly folder>\RTF\<Template>.rft; for Template
            // "Generic" this is RTF\Generic.rft.
            string fileName = Path.Combine(sExecutingPath, "RTF", familyXml.Template + ".rft");
            Document familyDocument = commandData.Application.Application.NewFamilyDocument(fileName);
            if (familyDocument == null)
            {
                throw new Exception("Cannot open family document");
            }

            FamilyManager familyManager = familyDocument.FamilyManager;
            try
            {
                // All family edits share one transaction, so a failure anywhere rolls them all
                // back before the catch below closes the document.
                using (Transaction t = new Transaction(familyDocument, "FamilyEdit"))
                {
                    t.Start();

                    // The preprocessor is attached before any edit so that it handles the failures
                    // Revit raises when this transaction commits.
                    FailureHandlingOptions failOpt = t.GetFailureHandlingOptions();
                    failOpt.SetFailuresPreprocessor(new DeleteAllWarnings());
                    t.SetFailureHandlingOptions(failOpt);

                    Family family = familyDocument.OwnerFamily;
                    family.Name = familyXml.Name;
                    // XML parameters are created first, so the type values and the data file pass
                    // below can find them by name.
                    foreach (FamilyParameterXml fpXml in familyXml.FamilyParameters)
                    {
                        CreateFamilyParameter(familyManager, fpXml);
                    }

                    //Create family type parameters using the data from the family parameters data file
                    if (!string.IsNullOrEmpty(familyXml.FamilyTypeName))
                    {
                        // When a type name is given, every parameter listed in
                        // Data\FamilyParametersData.xml is also added. CreateFamilyParameter skips
                        // names already present, so for a duplicate name the XML definition wins.
                        string fileNameFamilyData = Path.Combine(sExecutingPath, @"Data\FamilyParametersData.xml");
                        FamilyParametersData fpData = Zaltafen.Common.UtilitiesZaltafen.DeserializeXml(fileNameFamilyData, typeof(FamilyParametersData)) as FamilyParametersData;
                        foreach (Obrobex.Model.Revit.Data.ParameterData.FamilyParameter f in fpData.FamilyParameters)
                        {
                            FamilyParameterXml fp = new FamilyParameterXml()
                            {
                                Name = f.Name,
                                BuiltInParameterGroup = f.BuiltInParameterGroup.ToString(),
                                isInstance = f.IsInstance,
                                ParameterType = f.ParameterType.ToString()
                            };
                            CreateFamilyParameter(familyManager, fp);
                        }

                        // FamilyManager.Set writes to the current type, and NewType makes the new
                        // type current, so the values set below land on this type.
                        FamilyType type = familyManager.NewType(familyXml.FamilyTypeName);

                        //Assing values to the family type parameters
                        foreach (Obrobex.Model.v01.ObjectParameter oParam in familyXml.ObjectParameters)
                        {
                            // Each object parameter is handled on its own; any exception is
                            // swallowed so one bad value does not stop the rest.
                            try
                            {
                                // Object parameters that the data file does not know are skipped
                                // even if the family has a parameter of that name.
                                Obrobex.Model.Revit.Data.ParameterData.FamilyParameter familyParameter = fpData.GetFamilyParameter(oParam.Name);
                                if (familyParameter == null)
                                {
                                    continue;
                                }

                                // An empty ValueString marks a numeric value. It is converted from
                                // the parameter's display unit to internal units before every
                                // family parameter of that name is set.
                                if (string.IsNullOrEmpty(oParam.ValueString))
                                {
                                    FamilyTypeParameterValueXml pv = new FamilyTypeParameterValueXml()
                                    {
                                        ParameterName = oParam.Name,
                                        ValueDouble = oParam.ValueDouble,
                                        StorageType = "Double",
                                        Type = familyXml.FamilyTypeName
                                    };
                                    if (pv.Type == null)
                                    {
                                        var parameters = familyManager
                                            .Parameters
                                            .OfType<FamilyParameter>()
                                            .Where(x => x.Definition.Name == pv.ParameterName)
                                            .ToList();
                                        foreach (var parameter in parameters)
                                        {
                                            double convertedValue = UnitZaltafen.ConvertToAPI(pv.ValueDouble, parameter.DisplayUnitType);
                                            familyManager.Set(parameter, convertedValue);
                                        }
                                    }
                                    else if (pv.Type == type.Name)
                                    {
                                        var parameters = familyManager
                                            .Parameters
                                            .OfType<FamilyParameter>()
                                            .Where(x => x.Definition.Name == pv.ParameterName)
                                            .ToList();
                                        foreach (var parameter in parameters)
                                        {
                                            double convertedValue = UnitZaltafen.ConvertToAPI(pv.ValueDouble, parameter.DisplayUnitType);
                                            familyManager.Set(parameter, convertedValue);
                                        }
                                    }
                                }
                                else
                                {
                                    // A non-empty ValueString is written as text to every family
                                    // parameter with the matching name.
                                    var parameters = familyManager
                                        .Parameters
                                        .OfType<FamilyParameter>()
                                        .Where(x => x.Definition.Name == oParam.Name)
                                        .ToList();
                                    foreach (var parameter in parameters)
                                    {
                                        familyManager.Set(parameter, oParam.ValueString);
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        // With versoData, integer instance parameters System 1 to System 4 are
                        // added. Each is set to the element id of the mechanical system picked for
                        // the matching pressure slot.
                        if (versoData != null)
                        {
                            for (int i = 1; i <= 4; i++)
                            {
                                CreateFamilyParameterSystem(familyManager, i);
                            }
                            SetFamilyParameterSystem(familyManager, versoData, "PickOutdoorAirPressure", 1);
                            SetFamilyParameterSystem(familyManager, versoData, "PickSupplyAirPressure", 2);
                            SetFamilyParameterSystem(familyManager, versoData, "PickExtractAirPressure", 3);
                            SetFamilyParameterSystem(familyManager, versoData, "PickExhaustAirPressure", 4);
                        }

                    }

                    // Each XML type is created, and so becomes current, before its values are set.
                    // A value with no Type applies to every type, and a value with a Type applies
                    // only to the type of that name. With values Width=500 (no Type) and Depth=200
                    // (Type "A") and types A and B, A gets both values and B gets only Width.
                    foreach (FamilyTypeXml ftXml in familyXml.Types)
                    {
                        FamilyType ftype = familyManager.NewType(ftXml.Name);
                        foreach (FamilyTypeParameterValueXml pv in familyXml.FamilyTypeParameterValues)
                        {
                            if (pv.Type == null)
                            {
                                var parameters = familyManager
                                    .Parameters
                                    .OfType<FamilyParameter>()
                                    .Where(x => x.Definition.Name == pv.ParameterName)
                                    .ToList();
                                foreach (var parameter in parameters)
                                {
                                    double convertedValue = UnitZaltafen.ConvertToAPI(pv.ValueDouble, parameter.DisplayUnitType);
                                    familyManager.Set(parameter, convertedValue);
                                }
                            }
                            else if (pv.Type == ftype.Name)
                            {
                                var parameters = familyManager
                                    .Parameters
                                    .OfType<FamilyParameter>()
                                    .Where(x => x.Definition.Name == pv.ParameterName)
                                    .ToList();
                                foreach (var parameter in parameters)
                                {
                                    double convertedValue = UnitZaltafen.ConvertToAPI(pv.ValueDouble, parameter.DisplayUnitType);
                                    familyManager.Set(parameter, convertedValue);
                                }
                            }
                        }
                    }
                

                    // Geometry is created after parameters and types. Elements are built before
                    // ElementsV01, and all of them go into the family document.
                    foreach (ElementXml eXml in familyXml.Elements)
                    {
                        ElementXmlR.Create(commandData, familyDocument, eXml);
                    }
                    foreach (ElementVerso eVerso in familyXml.ElementsV01)
                    {
                        ElementXmlR.Create(commandData, familyDocument, eVerso);
                    }
                    // Regenerate before commit so that elements and parameter values are resolved
                    // together.
                    familyDocument.Regenerate();

                    t.Commit();
                }
            }
            catch
            {
                // On any failure the unsaved family document is closed so it is not left open, and
                // the original exception is rethrown.
                familyDocument.Close(false);
                throw;
            }


            Family loadedFamily = null;
            try
            {
                // An InvalidOperationException from loading leaves loadedFamily null and leads to
                // Failed. The finally block closes the family document in every case.
                loadedFamily = familyDocument.LoadFamily(document);
            }
            catch (Autodesk.Revit.Exceptions.InvalidOperationException)
            {
                familySymbol = null;
            }
            finally
            {
                familyDocument.Close(false);
            }
            if (loadedFamily == null)
            {
                return Result.Failed;
            }


            {
                // The family is fetched again through its first symbol in the project, and that
                // symbol's family is the one renamed and cleaned up below.
                var collector = new FilteredElementCollector(document);
                collector.WherePasses(new FamilySymbolFilter(loadedFamily.Id));
                FamilySymbol firstSymbol = collector.FirstElement() as FamilySymbol;

                loadedFamily = firstSymbol.Family;
                ISet<ElementId> symbolIds = null;
                using (Transaction transaction = new Transaction(document, "FamilyNameEdit"))
                {
                    transaction.Start();
                    loadedFamily.Name = familyXml.Name;
                    document.Regenerate();
                    symbolIds = loadedFamily.GetFamilySymbolIds();
                    // Only the first symbol named "Default" is deleted; the loop stops right after
                    // the delete.
                    foreach (ElementId elementId in symbolIds)
                    {
                        FamilySymbol symbol = (loadedFamily.Document.GetElement(elementId) as FamilySymbol);
                        if (symbol.Name == "Default")
                        {
                            document.Delete(elementId);
                            break;
                        }
                    }
                    document.Regenerate();
                    transaction.Commit();
                }
                if (promptForFamilyInstancePlacement)
                {
                    // After the delete, the first symbol id in the family's set becomes the out
                    // value.
                    symbolIds = loadedFamily.GetFamilySymbolIds();
                    foreach (ElementId symbolId in symbolIds)
                    {
                        familySymbol = loadedFamily.Document.GetElement(symbolId) as FamilySymbol;
                        break;
                    }
                }

            }
            return Result.Succeeded;
        }

        /// <summary>
        /// Delete family in the middle of the process.
        /// </summary>
        /// <param name="document"></param>
        /// <param name="foundFamilies"></param>
        public static void FamilyDelete(Document document, List<Element> foundFamilies)
        {
            // All matched families are deleted in one transaction, so either all are removed or
            // none are.
            using (var t = new Transaction(document, "FamilyDelete"))
            {
                t.Start();
                foreach (var element in foundFamilies)
                {
                    document.Delete(element.Id);
                }
                document.Regenerate();
                document.Regenerate();
                t.Commit();
            }
        }

        /// <summary>
        /// Does nothing when versoData has no mechanical system under msName. Otherwise every
        /// family parameter named "System &lt;index&gt;" gets the integer value of that system
        /// element's id; for index 2 this is "System 2".
        /// </summary>
        private static void SetFamilyParameterSystem(FamilyManager familyManager, PCWViewModel versoData, string msName, int index)
        {
            PCWViewModelItem ms = versoData.GetMechanicalSystem(msName);
            if (ms != null)
            {
                string parameterName = "System " + index.ToString();
                var parameters = familyManager
                    .Parameters
                    .OfType<FamilyParameter>()
                    .Where(x => x.Definition.Name == parameterName)
                    .ToList();
                foreach(FamilyParameter p in parameters)
                {
                    familyManager.Set(p, (ms.RevitObject as Element).Id.IntegerValue);
                }
            }
        }
        /// <summary>
        /// Adds "System &lt;i&gt;" as an integer instance parameter with no parameter group, only
        /// when no parameter of that name exists yet.
        /// </summary>
        private static void CreateFamilyParameterSystem(FamilyManager familyManager, int i)
        {
            string name = "System " + i.ToString();
            var parameters = familyManager
                    .Parameters
                    .OfType<FamilyParameter>()
                    .Where(x => x.Definition.Name == name)
                    .ToList();
            if (parameters.Count == 0)
            {
                BuiltInParameterGroup builtInParameterGroup = BuiltInParameterGroup.INVALID;
                ParameterType parameterType = ParameterType.Integer;
                bool isInstance = true;
                familyManager.AddParameter(name, builtInParameterGroup, parameterType, isInstance);
            }
        }

        /// <summary>
        /// A parameter whose name already exists is left unchanged. Otherwise the group and type
        /// strings must match enum member names exactly, or Enum.Parse throws ArgumentException.
        /// </summary>
        private static void CreateFamilyParameter(FamilyManager familyManager, FamilyParameterXml p)
        {
            var parameters = familyManager
                    .Parameters
                    .OfType<FamilyParameter>()
                    .Where(x => x.Definition.Name == p.Name)
                    .ToList();
            if (parameters.Count == 0)
            {
                BuiltInParameterGroup builtInParameterGroup = (BuiltInParameterGroup)Enum.Parse(typeof(BuiltInParameterGroup), p.BuiltInParameterGroup);
                ParameterType parameterType = (ParameterType)Enum.Parse(typeof(ParameterType), p.ParameterType);
                bool isInstance = p.isInstance;

                familyManager.AddParameter(p.Name, builtInParameterGroup, parameterType, isInstance);
            }
        }
    }
}
