using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Helpers;
using KReaBusinessLibraryV6.Meshers;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace KReaBusinessLibraryV6.DonneesInitiales
{
    /// <summary>
    /// Structure
    /// </summary>
    public class Structure3D : Actions.IValidatableModel, IEventSource<Structure3D>, ITransposable
    {
        #region Constructeurs

        /// <summary>
        /// InitData must run in every constructor, because every Data member, list and
        /// sub-structure is created there. Nothing else in this class creates them.
        /// </summary>
        public Structure3D()
        {
            this.InitData();
        }

        /// <summary>
        /// Constructeur par recopie
        /// </summary>
        /// <param name="structure3D"></param>
        public Structure3D(Structure3D structure3D)
        {
            // A copy cannot be made from null, so it fails at once rather than leaving this object
            // half built.
            if (structure3D == null)
                throw new ArgumentNullException(nameof(structure3D));

            // InitData runs first so the Data targets exist before CopyFrom writes into them. The
            // copy then overwrites the defaults set in InitData.
            this.InitData();

            this.CoteTete.CopyFrom(structure3D.CoteTete);
            this.TemperatureInitiale.CopyFrom(structure3D.TemperatureInitiale);
            this.PasCalculHorizontal.CopyFrom(structure3D.PasCalculHorizontal);
            this.PasCalculVertical.CopyFrom(structure3D.PasCalculVertical);

            this.FormeFouille = structure3D.FormeFouille;
            this.LiaisonEcran = structure3D.LiaisonEcran;
            this.Anisotropie = structure3D.Anisotropie;

            // The sub-structures are rebuilt through their copy constructors, so this copy does
            // not share them with the source.
            this.RectangularStructure = new RectangularStructure(structure3D.RectangularStructure);
            this.QuelconqueStructure = new QuelconqueStructure(structure3D.QuelconqueStructure);

            // A source whose Sections was set to null gives an empty list here, not a null one.
            if (structure3D.Sections != null)
            {
                foreach (var section in structure3D.Sections)
                {
                    // Each section is copied individually, so later edits to a section in one
                    // structure do not affect the other.
                    this.Sections.Add(new Section3D(section));
                }
            }
        }

        #endregion Constructeurs

        #region Methodes

        /// <summary>
        /// Rebuilds Nodes and IsClosed from whichever outline FormeFouille selects. Nodes is
        /// cleared first, so a shape change never leaves points from the previous shape behind.
        /// </summary>
        private void ComputePolyline()
        {
            if (this.FormeFouille == EnumFormeFouille.Rectangulaire)
            {
                this.Nodes.Clear();
                // A rectangle with errors leaves Nodes empty but still marks the outline closed.
                // Numbering starts at 1, in the order (0,0), (X,0), (X,Y), (0,Y). For example, X =
                // 10 and Y = 6 gives nodes 1 to 4 at (0,0), (10,0), (10,6), (0,6).
                if (!this.RectangularStructure.HasErrors)
                {
                    this.Nodes.Add(new NodeStructure(this.Nodes.Count + 1, 0, 0));
                    this.Nodes.Add(new NodeStructure(this.Nodes.Count + 1, this.RectangularStructure.XLength.Value, 0));
                    this.Nodes.Add(new NodeStructure(this.Nodes.Count + 1, this.RectangularStructure.XLength.Value, this.RectangularStructure.YLength.Value));
                    this.Nodes.Add(new NodeStructure(this.Nodes.Count + 1, 0, this.RectangularStructure.YLength.Value));
                }
                this.IsClosed = true;
            }
            else if (this.FormeFouille == EnumFormeFouille.FormeQuelconque)
            {
                this.Nodes.Clear();
                // A closed clockwise outline is reversed but keeps its first node as the start.
                // Nodes [A,B,C,D] become [A,D,C,B]. Open or other-orientation outlines are copied
                // in their given order.
                if (this.QuelconqueStructure.IsClosed && this.QuelconqueStructure.Nodes.IsClockwise())
                {
                    // The node objects are shared with QuelconqueStructure, not copied, so
                    // changing a node here also changes the free-form outline.
                    this.Nodes.Add(this.QuelconqueStructure.Nodes[0]);
                    for (int indexNode = this.QuelconqueStructure.Nodes.Count - 1; indexNode > 0; indexNode--)
                    {
                        this.Nodes.Add(this.QuelconqueStructure.Nodes[indexNode]);
                    }
                }
                else
                {
                    foreach (var node in this.QuelconqueStructure.Nodes)
                        this.Nodes.Add(node);
                }
                // Unlike the rectangle, the free-form outline passes on its own closed state. An
                // open outline stays open.
                this.IsClosed = this.QuelconqueStructure.IsClosed;
            }
        }

        /// <summary>
        /// Public entry point that refreshes Nodes from the current outline before they are read.
        /// </summary>
        public void EnsureNodesList()
        {
            this.ComputePolyline();
        }
        #endregion Methodes

        #region Initialisations

        /// <summary>
        /// Initialise les variables
        /// </summary>
        private void InitData()
        {
            this.TemperatureInitiale = DataHelper.GetInitializedData(this.TemperatureInitiale, "T", 20, EnumDataType.Temperature, false);
            this.CoteTete = DataHelper.GetInitializedData(this.CoteTete, "quote", EnumDataType.DistanceCote, false);
            this.PasCalculHorizontal = DataHelper.GetInitializedData(this.PasCalculHorizontal, "length", 1, EnumDataType.DistanceCote, false);
            this.PasCalculVertical = DataHelper.GetInitializedData(this.PasCalculVertical, "length", 0.5, EnumDataType.DistanceCote, false);

            this.FormeFouille = EnumFormeFouille.Rectangulaire;
            this.LiaisonEcran = EnumLiaisonEcran.EncastrementParfait;
            this.Anisotropie = false;
            this.Sections = new List<Section3D>();
            this.Nodes = new List<NodeStructure>();

            this.RectangularStructure = new RectangularStructure();
            this.QuelconqueStructure = new QuelconqueStructure();
            this.IsClosed = true;
        }

        #endregion Initialisations

        #region Enumerations

        /// <summary>
        /// Forme de la fouille
        /// </summary>
        public enum EnumFormeFouille
        {
            Rectangulaire,
            FormeQuelconque
        }

        #endregion Enumerations

        #region Constantes

        /// <summary>
        /// Tous les ecrans
        /// </summary>
        public const int TousLesEcrans = 0;

        #endregion Constantes

        #region Properties - Structures

        /// <summary>
        /// Forme de la fouille
        /// </summary>
        public EnumFormeFouille FormeFouille { get; set; }

        /// <summary>
        /// Structure rectangulaire
        /// </summary>
        public RectangularStructure RectangularStructure { get; set; }

        /// <summary>
        /// Structure quelconque
        /// </summary>
        public QuelconqueStructure QuelconqueStructure { get; set; }

        #endregion Properties - Structures

        /// <summary>
        /// Temperature initiale
        /// </summary>
        public Data TemperatureInitiale { get; set; }

        /// <summary>
        /// Cote de tête de structure
        /// </summary>
        public Data CoteTete { get; set; }

        /// <summary>
        /// Indicateur d'activation de l'anisotropie des EI
        /// </summary>
        public bool Anisotropie { get; set; }

        /// <summary>
        /// Section(s) de la structure
        /// </summary>
        public List<Section3D> Sections { get; set; }

        #region Properties - Structure générée

        /// <summary>
        /// Polyligne de la structure
        /// </summary>
        public List<NodeStructure> Nodes { get; set; }

        /// <summary>
        /// Indicateur d'état de fermeture de la polyligne
        /// </summary>
        public bool IsClosed { get; set; }

        #endregion Properties - Structure générée

        /// <summary>
        /// Liaison écran
        /// </summary>
        public EnumLiaisonEcran LiaisonEcran { get; set; }

        /// <summary>
        /// Pas de calcul horizontal (barycentre maillage)
        /// </summary>
        public Data PasCalculHorizontal { get; set; }

        /// <summary>
        /// Pas de calcul vertical (calcul phase par phase)
        /// </summary>
        public Data PasCalculVertical { get; set; }

        /// <summary>
        /// Mesh results come from computation and are left out of XML serialization. They are also
        /// not carried over by the copy constructor.
        /// </summary>
        [XmlIgnore]
        public MesherResults MeshResults { get; set; }

        #region Structure3D - IEventSink Actions

        /// <summary>
        /// Declare an event Updated of type Action<Structure3D>. The class is able to invoke a callback Updated after saving its content inside current object when OnNeedSaveTo is called.
        /// </summary>
        public event Action<Structure3D> Updated;

        /// <summary>
        /// Declare an event SaveTo of type Action<Structure3D>. The class is able to invoke a callback SaveTo when OnNeedSaveTo is called.
        /// </summary>
        public event Action<Structure3D> SaveTo;

        /// <summary>
        /// Declare an event ShallUnsubscribe of type Action<Structure3D>. The class is able to invoke a callback ShallUnsubscribe when OnDies is called.
        /// </summary>
        public event Action<Structure3D> ShallUnsubscribe;

        /// <summary>
        /// Callback called by SET sinks to notify this source that new values have been initialised from these sinks. Callback causes the source to internally save the new values in current object and broadcast the notification of updated values to other sinks. Sinks which shall save their modified values have to call this method before checking for integrity validation
        /// </summary>
        public void OnNeedSaveTo(IEventSinkBase mySinkObject)
        {
            // Upvalue SaveTo before OnUpdate invokation (avoid null ref because sinks can unsubscribed during ShallSaveTo invokation)
            Action<Structure3D> procUpdate = this.SaveTo;
            // SaveTo is invoked without a null check, so at least one sink must be subscribed
            // before OnNeedSaveTo is called. The local copy keeps the delegate list fixed even if
            // sinks unsubscribe during the call.
            procUpdate(this);

            // Call updated if other sink eventually exists and we are sure to have saved every sink content
            if (this.Updated != null)
            {
                // Updated is raised only after every SaveTo sink has written its values, so
                // listeners see the saved state.
                this.Updated(this);
            }

            // Avoid redundant notify update of sinks which have just sent update (and therefore already up to date) --> nothing to do there
        }
        /// <summary>
        /// Callback called by Sinks to notify current source that they will die (to avoid fake pointers). This object then invoke ShallUnsubscribe event to get sinks unsubscribed on its own first line
        /// </summary>
        public void OnDies(IEventSinkBase mySinkObject, Type mySourceType)
        {
            // If the last remaining sink invokes OnDies, we know that current implementation is a Source for mySourceType, etc... Useless to test mySourceType, but code robustness in case previous statement is not true anymore
            if (mySourceType == null || mySourceType == this.GetType())
            {
                // At this point, every remaining event subscription is useless (sinks are all notified of my death). Downvalue all so that estimations to unsubscribe is done all by sink event implementation
                Updated = null;
                // The handlers are cleared before ShallUnsubscribe is raised, so no save or update
                // can reach sinks that are being torn down.
                SaveTo = null;
                // Invoke notification of death to sinks, strictly formatted to ensure they will unsubscribe their callback from current sources
                if (ShallUnsubscribe != null)
                    ShallUnsubscribe(this);
                // This runs after the notification, so sinks unsubscribing themselves during the
                // call find nothing left to remove.
                ShallUnsubscribe = null;
            }
        }

        #endregion Structure3D - IEventSink Actions

        #region Structure3D - CheckIntegrity

        /// <summary>
        /// Every check always runs, with no early exit, because results are combined with &amp;=.
        /// Only the selected outline type is validated.
        /// </summary>
        public bool CheckIntegrity()
        {
            bool areSectionsFilled = true;

            if (this.FormeFouille == EnumFormeFouille.Rectangulaire)
                areSectionsFilled &= this.RectangularStructure.CheckIntegrity();
            else if (this.FormeFouille == EnumFormeFouille.FormeQuelconque)
                areSectionsFilled &= this.QuelconqueStructure.CheckIntegrity();

            areSectionsFilled &= DataHelper.DataBasicCheckIntegrity(this.CoteTete);
            areSectionsFilled &= DataHelper.DataBasicCheckIntegrity(this.TemperatureInitiale);
            areSectionsFilled &= DataHelper.DataBasicCheckIntegrity(this.PasCalculHorizontal);
            areSectionsFilled &= DataHelper.DataBasicCheckIntegrity(this.PasCalculVertical);

            // On recalcule la polyligne (pour éviter de boucler 2 fois sur la boucle)
            this.ComputePolyline();

            // The sections are checked against the structure's top level (CoteTete) and the
            // anisotropy setting. Changing either can change whether a section is valid.
            for (int indexSection = 0; indexSection < this.Sections.Count; indexSection++)
            {
                areSectionsFilled &= this.Sections[indexSection].CheckIntegrity(this.Anisotropie, this.CoteTete);
            }
            return areSectionsFilled;
        }

        #endregion Structure3D - CheckIntegrity

        /// <summary>
        /// Moves the top level and each section base by the same reference value, so the levels
        /// keep their spacing relative to each other.
        /// </summary>
        public void Transpose(double refValue)
        {
            this.CoteTete.Transpose(refValue);
            foreach (var section in this.Sections)
                section.BaseSection.Transpose(refValue);
        }

        /// <summary>
        /// Valeur EI pour assistant de Schmitt
        /// </summary>
        /// <returns></returns>
        public List<Data> GetEIValuesForSchmittAssistant()
        {
            List<Data> valueList = new List<Data>();
            foreach (var section in Sections)
            {
                // With anisotropy on, the EIv values are collected instead of EI. Sections whose
                // value is null or empty are skipped, so the list can be shorter than Sections.
                var data = this.Anisotropie ? section.EIv : section.EI;
                if (!DataHelper.IsNullOrVoid(data))
                    valueList.Add(data);
            }
            return valueList;
        }
    }
}
