// Stand-in of the wizard's WPF window (Obrobex.RevitAddin.PCW.UI), for ParameterCollectionWizzard.cs as this project compiles it:
// each window shown takes the user's next step.
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Obrobex.Model.Interfaces;

namespace Obrobex.RevitAddin.PCW.UI
{
    internal class MainWindow
    {
        public static Queue<Action<MainWindow>> Steps;

        public PCWViewModel VersoData;
        public string MSselect, ExecutingAssemblyPath, LocationNewDisplayName;
        public double Latitude, Longitude;
        public IKvHubProjectLocation kvHubProjectLocation;
        public Parameter VersoLaunch;
        public FamilyInstance UpdateElement;

        public MainWindow(PCWViewModel data, ProjectLocation location) { VersoData = data; }
        public void ShowDialog() => Steps.Dequeue()(this);
        public double GetLocationNewLatitude() => Latitude;
        public double GetLocationNewLongitude() => Longitude;
    }
}
