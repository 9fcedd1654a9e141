/*
 * Holds mechanical systems keyed by name, each paired with a Revit object and that object's name.
 * AddMechanicalSystem creates the shared list on first use, then overwrites the matching entry or
 * appends one. GetMechanicalSystem returns the matching entry, or null.
 */
using Obrobex.Model;
using Obrobex.Model.Input.v1._01;
using System.Collections.Generic;
using System.Linq;

namespace Obrobex.RevitAddin.PCW
{
    public class PCWViewModel
    {
        public VersoInputFromRevit VersoInput { get; set; }

        /// <summary>
        /// Stays null until the first AddMechanicalSystem call, so readers must expect null, as
        /// GetMechanicalSystem does.
        /// </summary>
        public List<PCWViewModelItem> MechanicalSystems;

        public bool VersoMagiCADQuestion;
        public bool VersoMagiCADQuestionVisible;

        public void AddMechanicalSystem(string name, object obj, string objName)
        {
            if(MechanicalSystems == null)
            {
                MechanicalSystems = new List<PCWViewModelItem>();
            }

            // Names act as unique keys. SingleOrDefault throws if two items share a name, which
            // appending only here never produces.
            var existingItem = MechanicalSystems.Where(x => x.Name == name).SingleOrDefault();
            if(existingItem != null)
            {
                existingItem.RevitObject = obj;
                existingItem.RevitObjectName = objName;
            }
            else
            {
                MechanicalSystems.Add(new PCWViewModelItem
                {
                    Name = name,
                    RevitObject = obj,
                    RevitObjectName = objName
                });
            }
        }

        public PCWViewModelItem GetMechanicalSystem(string name)
        {
            if(MechanicalSystems != null)
            {
                foreach (var item in MechanicalSystems)
                {
                    // String == compares ordinally, so a lookup for "Supply" won't match "supply".
                    if(item.Name == name) return item;
                }
            }
            return null;
        }
    }
    
    public class PCWViewModelItem
    {
        public string Name;
        public object RevitObject;
        public string RevitObjectName;
    }
}
