// Stand-in of the host's Revit API (RevitAPI.dll): the document and its transactions. Document holds its elements
// (by id and unique id), the project information and site location, its units and, for a family document, the owner
// family with its family manager; Transaction, SubTransaction and TransactionGroup with failure handling options.
// A roll-back restores the elements, names, locations and parameter values saved when the transaction started.
// Members marked "stand-in plumbing" are not Revit API: they let a host example fill a document.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.DB
{
    public partial class Document : APIObject
    {
        readonly List<Element> elements = new List<Element>();
        readonly Dictionary<ElementId, Element> byId = new Dictionary<ElementId, Element>();
        readonly Units units;
        int nextId = 1;
        bool closed;
        internal Transaction OpenTransaction;
        internal readonly List<SubTransaction> OpenSubTransactions = new List<SubTransaction>();
        internal readonly List<TransactionGroup> OpenGroups = new List<TransactionGroup>();

        /// <summary>Stand-in plumbing (not Revit API): an empty project or family document, as Revit creates or opens one.</summary>
        public Document(string title, bool isFamilyDocument = false, Application application = null, UnitSystem unitSystem = UnitSystem.Metric)
        {
            Title = title ?? "";
            PathName = "";
            IsFamilyDocument = isFamilyDocument;
            Application = application;
            units = new Units(unitSystem);
            SiteLocation = AddNew(new SiteLocation());
            ActiveProjectLocation = AddNew(new ProjectLocation());
            Create = new Creation.Document(this);
            if (isFamilyDocument)
            {
                var family = new Family();
                family.SetNameInternal(Title);
                OwnerFamily = AddNew(family);
                FamilyManager = new FamilyManager(this);
                FamilyCreate = new Creation.FamilyItemFactory(this);
            }
            else ProjectInformation = AddNew(new ProjectInfo());
        }

        public string Title { get; }
        public string PathName { get; internal set; }
        public bool IsFamilyDocument { get; }
        public Application Application { get; }
        public bool IsValidObject => !closed;
        public bool IsModifiable => OpenTransaction != null;
        public ProjectInfo ProjectInformation { get; }
        public SiteLocation SiteLocation { get; }
        public ProjectLocation ActiveProjectLocation { get; }
        public ProjectLocationSet ProjectLocations => new ProjectLocationSet(elements.OfType<ProjectLocation>());
        public Creation.Document Create { get; }
        /// <summary>Null in a project document.</summary>
        public Creation.FamilyItemFactory FamilyCreate { get; }
        /// <summary>Null in a project document.</summary>
        public FamilyManager FamilyManager { get; }
        /// <summary>Null in a project document.</summary>
        public Family OwnerFamily { get; }
        public Units GetUnits() => units;

        public Element GetElement(ElementId id) => id != null && byId.TryGetValue(id, out Element e) ? e : null;
        public Element GetElement(string uniqueId) => elements.FirstOrDefault(e => e.UniqueId == uniqueId);
        public bool Contains(Element element) => element != null && byId.TryGetValue(element.Id, out Element e) && ReferenceEquals(e, element);
        internal IEnumerable<Element> Elements => elements;

        /// <summary>Stand-in plumbing (not Revit API): puts an element in the document without a transaction and gives it its ids.</summary>
        public T AddElement<T>(T element) where T : Element
        {
            if (element == null) throw new Autodesk.Revit.Exceptions.ArgumentNullException("element");
            return AddNew(element);
        }
        internal T AddNew<T>(T element) where T : Element
        {
            if (Contains(element)) return element;
            element.Id = NewId();
            element.UniqueId = Guid.NewGuid().ToString() + "-" + element.Id.IntegerValue.ToString("x8");
            element.Document = this;
            if (element.Location != null) element.Location.Owner = element;
            elements.Add(element);
            byId[element.Id] = element;
            return element;
        }
        internal ElementId NewId() => new ElementId(nextId++);

        /// <summary>Throws unless a transaction is open, as the host does on any change of the model.</summary>
        internal void CheckModifiable()
        {
            if (closed) throw new Autodesk.Revit.Exceptions.InvalidObjectException("The document is closed.");
            if (!IsModifiable) throw new Autodesk.Revit.Exceptions.ModificationOutsideTransactionException();
        }

        /// <summary>Deletes the element and the elements that depend on it; returns the ids of all deleted elements.</summary>
        public ICollection<ElementId> Delete(ElementId elementId)
        {
            CheckModifiable();
            Element e = GetElement(elementId) ?? throw new Autodesk.Revit.Exceptions.ArgumentException("The element does not exist in the document.", "elementId");
            if (e == ProjectInformation || e == SiteLocation || e == ActiveProjectLocation || e == OwnerFamily)
                throw new Autodesk.Revit.Exceptions.ArgumentException("The element cannot be deleted.", "elementId");
            var doomed = new List<Element> { e };
            for (int i = 0; i < doomed.Count; i++)
                foreach (Element d in elements)
                    if (!doomed.Contains(d) && d.DependsOn(doomed[i])) doomed.Add(d);
            foreach (Element d in doomed) { elements.Remove(d); byId.Remove(d.Id); }
            return doomed.Select(d => d.Id).ToList();
        }

        /// <summary>Geometry is computed on demand here, so regeneration only checks that the model may change.</summary>
        public void Regenerate() => CheckModifiable();

        public bool Close() => Close(true);
        /// <summary>
        /// The saveModified flag is ignored here: the stub writes no file and only marks the
        /// document closed, while Revit saves a modified document first when the flag is true.
        /// </summary>
        public bool Close(bool saveModified)
        {
            if (OpenTransaction != null || OpenGroups.Count > 0) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The document has an open transaction.");
            closed = true;
            return true;
        }

        internal object SaveState() => Tuple.Create(elements.ToList(), elements.Select(e => e.SaveState()).ToList(), FamilyManager?.SaveState());
        internal void RestoreState(object state)
        {
            var s = (Tuple<List<Element>, List<Dictionary<string, object>>, object>)state;
            elements.Clear();
            byId.Clear();
            for (int i = 0; i < s.Item1.Count; i++)
            {
                Element e = s.Item1[i];
                e.RestoreState(s.Item2[i]);
                elements.Add(e);
                byId[e.Id] = e;
            }
            FamilyManager?.RestoreState(s.Item3);
        }

        internal void CheckOpen()
        {
            if (closed) throw new Autodesk.Revit.Exceptions.InvalidObjectException("The document is closed.");
        }
    }

    public enum TransactionStatus { Uninitialized = 0, Started = 1, RolledBack = 2, Committed = 3, Pending = 4, Error = 5, Proceed = 6 }

    public partial class Transaction : APIObject
    {
        readonly Document document;
        string name;
        object saved;
        TransactionStatus status = TransactionStatus.Uninitialized;
        FailureHandlingOptions options = new FailureHandlingOptions();

        public Transaction(Document document) : this(document, null) { }
        public Transaction(Document document, string name)
        {
            this.document = document ?? throw new Autodesk.Revit.Exceptions.ArgumentNullException("document");
            this.name = name;
        }

        public string GetName() => name;
        public void SetName(string name) => this.name = name;
        public TransactionStatus GetStatus() => status;
        public bool HasStarted() => status != TransactionStatus.Uninitialized;
        public bool HasEnded() => status == TransactionStatus.Committed || status == TransactionStatus.RolledBack;
        public FailureHandlingOptions GetFailureHandlingOptions() => options.Copy();
        public void SetFailureHandlingOptions(FailureHandlingOptions options) => this.options = (options ?? throw new Autodesk.Revit.Exceptions.ArgumentNullException("options")).Copy();

        public TransactionStatus Start() => Start(name);
        public TransactionStatus Start(string name)
        {
            document.CheckOpen();
            if (status != TransactionStatus.Uninitialized) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The transaction has already been started.");
            if (string.IsNullOrEmpty(name)) throw new Autodesk.Revit.Exceptions.ArgumentException("A transaction must have a name.", "name");
            if (document.OpenTransaction != null)
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("Starting a new transaction is not permitted: another transaction has started and has not been completed yet.");
            this.name = name;
            saved = document.SaveState();
            document.OpenTransaction = this;
            return status = TransactionStatus.Started;
        }

        public TransactionStatus Commit()
        {
            CheckStarted();
            if (document.OpenSubTransactions.Count > 0) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The transaction has sub-transactions that are not finished.");
            // the stand-in raises no failures; a preprocessor still sees the (empty) list and may ask for a roll-back
            IFailuresPreprocessor preprocessor = options.GetFailuresPreprocessor();
            if (preprocessor != null && preprocessor.PreprocessFailures(new FailuresAccessor(document)) == FailureProcessingResult.ProceedWithRollBack)
                return RollBack();
            return End(TransactionStatus.Committed);
        }

        public TransactionStatus RollBack()
        {
            CheckStarted();
            foreach (SubTransaction sub in document.OpenSubTransactions) sub.Abandon();
            document.OpenSubTransactions.Clear();
            document.RestoreState(saved);
            return End(TransactionStatus.RolledBack);
        }

        void CheckStarted()
        {
            if (status != TransactionStatus.Started) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The transaction has not been started or has already ended.");
        }
        TransactionStatus End(TransactionStatus s)
        {
            document.OpenTransaction = null;
            saved = null;
            return status = s;
        }

        /// <summary>A transaction disposed while still open is rolled back.</summary>
        protected override void Dispose(bool disposing)
        {
            if (status == TransactionStatus.Started) RollBack();
        }
    }

    /// <summary>A part of an open transaction that can be rolled back on its own.</summary>
    public partial class SubTransaction : APIObject
    {
        readonly Document document;
        object saved;
        TransactionStatus status = TransactionStatus.Uninitialized;

        public SubTransaction(Document document) { this.document = document ?? throw new Autodesk.Revit.Exceptions.ArgumentNullException("document"); }

        public TransactionStatus GetStatus() => status;
        public bool HasStarted() => status != TransactionStatus.Uninitialized;
        public bool HasEnded() => status == TransactionStatus.Committed || status == TransactionStatus.RolledBack;

        public TransactionStatus Start()
        {
            if (status != TransactionStatus.Uninitialized) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The sub-transaction has already been started.");
            if (document.OpenTransaction == null) throw new Autodesk.Revit.Exceptions.InvalidOperationException("A sub-transaction can only be started inside an open transaction.");
            saved = document.SaveState();
            document.OpenSubTransactions.Add(this);
            return status = TransactionStatus.Started;
        }
        public TransactionStatus Commit() { CheckInnermost(); return End(TransactionStatus.Committed); }
        public TransactionStatus RollBack() { CheckInnermost(); document.RestoreState(saved); return End(TransactionStatus.RolledBack); }

        void CheckInnermost()
        {
            if (status != TransactionStatus.Started) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The sub-transaction has not been started or has already ended.");
            if (document.OpenSubTransactions.Last() != this) throw new Autodesk.Revit.Exceptions.InvalidOperationException("A sub-transaction started inside this one is not finished.");
        }
        TransactionStatus End(TransactionStatus s)
        {
            document.OpenSubTransactions.Remove(this);
            saved = null;
            return status = s;
        }
        /// <summary>Ends the sub-transaction when its transaction is rolled back.</summary>
        internal void Abandon() { status = TransactionStatus.RolledBack; saved = null; }

        protected override void Dispose(bool disposing)
        {
            if (status == TransactionStatus.Started && document.OpenSubTransactions.LastOrDefault() == this) RollBack();
        }
    }

    /// <summary>Transactions committed inside a group are undone together when the group is rolled back.</summary>
    public partial class TransactionGroup : APIObject
    {
        readonly Document document;
        string name;
        object saved;
        TransactionStatus status = TransactionStatus.Uninitialized;

        public TransactionGroup(Document document) : this(document, null) { }
        public TransactionGroup(Document document, string name)
        {
            this.document = document ?? throw new Autodesk.Revit.Exceptions.ArgumentNullException("document");
            this.name = name;
        }

        public string GetName() => name;
        public void SetName(string name) => this.name = name;
        public TransactionStatus GetStatus() => status;
        public bool HasStarted() => status != TransactionStatus.Uninitialized;
        public bool HasEnded() => status == TransactionStatus.Committed || status == TransactionStatus.RolledBack;

        public TransactionStatus Start() => Start(name);
        public TransactionStatus Start(string name)
        {
            document.CheckOpen();
            if (status != TransactionStatus.Uninitialized) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The transaction group has already been started.");
            if (document.OpenTransaction != null) throw new Autodesk.Revit.Exceptions.InvalidOperationException("A transaction group cannot be started while a transaction is open.");
            this.name = name;
            saved = document.SaveState();
            document.OpenGroups.Add(this);
            return status = TransactionStatus.Started;
        }
        public TransactionStatus Commit() { CheckInnermost(); return End(TransactionStatus.Committed); }
        /// <summary>
        /// Assimilate is the same as Commit in this stub, which keeps no undo history, while in
        /// Revit it merges the group's committed transactions into one undoable step and Commit
        /// leaves them as separate steps.
        /// </summary>
        public TransactionStatus Assimilate() => Commit();
        public TransactionStatus RollBack() { CheckInnermost(); document.RestoreState(saved); return End(TransactionStatus.RolledBack); }

        void CheckInnermost()
        {
            if (status != TransactionStatus.Started) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The transaction group has not been started or has already ended.");
            if (document.OpenTransaction != null) throw new Autodesk.Revit.Exceptions.InvalidOperationException("A transaction inside the group is still open.");
            if (document.OpenGroups.Last() != this) throw new Autodesk.Revit.Exceptions.InvalidOperationException("A transaction group started inside this one is not finished.");
        }
        TransactionStatus End(TransactionStatus s)
        {
            document.OpenGroups.Remove(this);
            saved = null;
            return status = s;
        }

        protected override void Dispose(bool disposing)
        {
            if (status == TransactionStatus.Started && document.OpenTransaction == null && document.OpenGroups.LastOrDefault() == this) RollBack();
        }
    }

    public enum FailureProcessingResult { Continue = 0, ProceedWithRollBack = 1, ProceedWithCommit = 2, WaitForUserInput = 3 }

    public enum FailureSeverity { None = 0, Warning = 1, Error = 2, DocumentCorruption = 3 }

    public interface IFailuresPreprocessor
    {
        FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor);
    }

    public partial class FailureHandlingOptions : APIObject
    {
        IFailuresPreprocessor preprocessor;
        internal FailureHandlingOptions() { }
        public IFailuresPreprocessor GetFailuresPreprocessor() => preprocessor;
        public FailureHandlingOptions SetFailuresPreprocessor(IFailuresPreprocessor preprocessor) { this.preprocessor = preprocessor; return this; }
        internal FailureHandlingOptions Copy() => new FailureHandlingOptions { preprocessor = preprocessor };
    }

    public partial class FailureMessageAccessor : APIObject
    {
        internal FailureMessageAccessor(FailureSeverity severity, string text) { Severity = severity; Text = text; }
        FailureSeverity Severity { get; }
        string Text { get; }
        public FailureSeverity GetSeverity() => Severity;
        public string GetDescriptionText() => Text;
    }

    /// <summary>The failures of a transaction being committed: the stand-in's model raises none.</summary>
    public partial class FailuresAccessor : APIObject
    {
        readonly Document document;
        readonly List<FailureMessageAccessor> messages = new List<FailureMessageAccessor>();
        internal FailuresAccessor(Document document) { this.document = document; }
        public Document GetDocument() => document;
        public IList<FailureMessageAccessor> GetFailureMessages() => messages.ToList();
        public void DeleteWarning(FailureMessageAccessor failure) => messages.Remove(failure);
        public void DeleteAllWarnings() => messages.RemoveAll(m => m.GetSeverity() == FailureSeverity.Warning);
    }
}
