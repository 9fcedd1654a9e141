using System;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Zaltafen.Revit.DB
{
    /// <summary>
    /// Works with the shared parameter file given (created empty when missing) in place of the application's;
    /// disposing it sets the application's own file back.
    /// </summary>
    public class ParameterSharedZaltafen : IDisposable
    {
        private readonly Autodesk.Revit.ApplicationServices.Application application;
        private readonly string previousFile;
        private readonly DefinitionFile definitionFile;

        public ParameterSharedZaltafen(ExternalCommandData commandData, string sharedParametersFile)
        {
            application = commandData.Application.Application;
            previousFile = application.SharedParametersFilename;
            if (!File.Exists(sharedParametersFile))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(sharedParametersFile)));
                File.WriteAllText(sharedParametersFile, "");
            }
            application.SharedParametersFilename = sharedParametersFile;
            definitionFile = application.OpenSharedParameterFile();
        }

        /// <summary>
        /// The element's shared parameter of that name. Its definition is taken from the group of the file, or
        /// created there, and bound to the element's category as an instance or a type parameter when the element
        /// lacks it (bound to other categories, it keeps them). Needs an open transaction.
        /// </summary>
        public Parameter GetOrCreateElemSharedParam(Element element, string name, string groupName, ForgeTypeId specTypeId, bool visible, bool instance)
        {
            DefinitionGroup group = definitionFile.Groups.get_Item(groupName) ?? definitionFile.Groups.Create(groupName);
            Definition definition = group.Definitions.get_Item(name) ?? group.Definitions.Create(new ExternalDefinitionCreationOptions(name, specTypeId) { Visible = visible });
            Parameter parameter = element.get_Parameter(definition);
            if (parameter != null) return parameter;

            // a definition already bound to other categories keeps them
            ElementBinding binding = element.Document.ParameterBindings.get_Item(definition) as ElementBinding
                ?? (instance ? (ElementBinding)new InstanceBinding(new CategorySet()) : new TypeBinding(new CategorySet()));
            binding.Categories.Insert(element.Category);
            element.Document.ParameterBindings.ReInsert(definition, binding, GroupTypeId.Data);
            return element.get_Parameter(definition);
        }

        public void Dispose()
        {
            application.SharedParametersFilename = previousFile;
        }
    }
}
