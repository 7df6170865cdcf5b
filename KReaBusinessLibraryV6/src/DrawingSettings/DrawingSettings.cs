/*
 * Keeps, for each kind of drawable entity, a table of which data items go with it and the
 * placement chosen for each, stored as a nested serializable dictionary (entity to data to
 * placement). The parameterless constructor seeds every legal entity and data pair with placement
 * Sans, using the static catalogues GetEntitiesToDraw and GetDatasToDraw4Entity; the project
 * constructor then overrides four pairs. AddParametre and RemoveParametre keep the table free of
 * entities whose inner dictionary is empty, and GetEmplacementToDraw4EntityData lists the
 * placements a pair may take. Events let a sink request a save, get update notices and be told to
 * unsubscribe.
 */
using KReaBusinessLibraryV6.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using static KReaBusinessLibraryV6.DrawingSettings.DrawingSettings;

namespace KReaBusinessLibraryV6.DrawingSettings
{
    /// <summary>
    /// Holds the placement table and raises the IEventSource events; the table is the only part
    /// meant for serialization, since ParentProject is excluded from XML and the event fields are
    /// marked NonSerialized.
    /// </summary>
    public class DrawingSettings : IEventSource<DrawingSettings>
    {
        #region Enums

        /// <summary>
        /// Data items that can be drawn beside an entity; GetDatasToDraw4Entity decides which ones
        /// are legal for each entity kind.
        /// </summary>
        public enum EnumDataToDraw
        {
            Cote = 0,
            CotePiedTeteSection = 1,
            CoteZpOuZaXpEtXa = 2,
            CoteZ = 3,
            CoteZa = 4,
            CoteZh = 5,
            CoteZt = 6,
            CoteZtEtZb = 7,
            ForceF = 8,
            MomentM = 9,
            Nom = 10,
            ParamSol = 11,
            PrecontrainteP = 12,
            RaideurEnRotationRr = 13,
            RaideurK = 14,
            RaideurSection = 15,
            SurchargeQ = 16,
            SurchargeQhtQhb = 17

        }//EnumDataToDraw

        /// <summary>
        /// Placements a data item can take. Sans is the value the parameterless constructor gives
        /// every pair, and it is always the first choice GetEmplacementToDraw4EntityData offers for
        /// a legal pair.
        /// </summary>
        public enum EnumEmplacementToDraw
        {
            Bas = 0,
            Droite = 1,
            Gauche = 2,
            Haut = 3,
            Milieu = 4,
            Sans = 5,
            Incline = 6,
            Interieur = 7,
            Exterieur = 8

        }//enumEmplacementToDraw

        /// <summary>
        /// The explicit values fix the order GetEntitiesToDraw returns, because Enum.GetValues
        /// yields members sorted by value.
        /// </summary>
        public enum EnumEntityToDraw
        {
            Couche = 0,
            Tirant = 1,
            Buton = 2,
            Moment = 3,
            ChargeTrapezoidale = 4,
            Surcharge = 5,
            Encastrement = 6,
            Nappe = 7,
            Ecran = 8,
            AncrageLiaison = 9,
            ForceLineaire = 10,
            GradientHydraulique = 11,
            /// <summary>
            /// Has no case in GetDatasToDraw4Entity, so it gets no data list and the constructor
            /// never creates an entry for it.
            /// </summary>
            EmptyEntity = 12
        }
        #endregion Enums

        #region MEMBRES

        /// <summary>
        /// Not written to XML, so after XML deserialization it stays null until the owning project
        /// assigns it; OnNeedSaveTo dereferences it.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Project ParentProject { get; set; }
        /// <summary>
        /// Outer key is the entity kind and the inner dictionary maps each data item to its
        /// placement. An entity key is present only while its inner dictionary has at least one
        /// entry, because RemoveParametre drops the outer key when the last item goes.
        /// </summary>
        public SerializableDictionary<DrawingSettings.EnumEntityToDraw, SerializableDictionary<EnumDataToDraw, EnumEmplacementToDraw>> DrawSettings;

        #endregion MEMBRES

        #region Constructor

        /// <summary>
        /// Builds the full default table. The entity loop runs in enum value order; for example
        /// Couche gets Cote, Nom and ParamSol, each set to Sans, while EmptyEntity gets nothing.
        /// </summary>
        public DrawingSettings()
        {
            this.DrawSettings = new SerializableDictionary<EnumEntityToDraw, SerializableDictionary<EnumDataToDraw, EnumEmplacementToDraw>>();

            foreach (EnumEntityToDraw entityToDraw in GetEntitiesToDraw())
            {
                foreach (EnumDataToDraw dataToDraw in GetDatasToDraw4Entity(entityToDraw))
                {
                    // AddParametre replaces any existing entry, so repeated pairs cannot throw a
                    // duplicate key error here.
                    AddParametre(entityToDraw, dataToDraw, EnumEmplacementToDraw.Sans);
                }//next dataToDraw
            }//next entityToDraw
        }//New

        /// <summary>
        /// Chains to the parameterless constructor first, so the four calls below overwrite seeded
        /// Sans entries rather than create new keys.
        /// </summary>
        public DrawingSettings(Project parentProject)
            : this()
        {
            this.ParentProject = parentProject;
            // Each of these four pairs is legal for its entity and each placement appears in that
            // pair's list from GetEmplacementToDraw4EntityData; for example Tirant with
            // PrecontrainteP allows Sans, Haut and Bas.
            AddParametre(EnumEntityToDraw.Couche, EnumDataToDraw.Cote, EnumEmplacementToDraw.Gauche);
            AddParametre(EnumEntityToDraw.Tirant, EnumDataToDraw.PrecontrainteP, EnumEmplacementToDraw.Haut);
            AddParametre(EnumEntityToDraw.Buton, EnumDataToDraw.PrecontrainteP, EnumEmplacementToDraw.Milieu);
            AddParametre(EnumEntityToDraw.AncrageLiaison, EnumDataToDraw.PrecontrainteP, EnumEmplacementToDraw.Exterieur);

        }//New

        #endregion Constructor

        #region Methodes

        /// <summary>
        /// Sets or replaces the placement of one entity and data pair. It does not check that the
        /// pair or the placement is legal under GetDatasToDraw4Entity or
        /// GetEmplacementToDraw4EntityData, so any enum combination is stored.
        /// </summary>
        public void AddParametre(EnumEntityToDraw entity, EnumDataToDraw data, EnumEmplacementToDraw emplacement)
        {
            // Must run before RemoveParametre, which reads DrawSettings without a null check.
            if (this.DrawSettings == null)
            {
                this.DrawSettings = new SerializableDictionary<EnumEntityToDraw, SerializableDictionary<EnumDataToDraw, EnumEmplacementToDraw>>();
            }//end if

            // Removing first lets the Add calls below use Dictionary.Add without a duplicate key
            // exception. If the pair was the entity's only entry, this also removes the entity
            // key, and the else branch below recreates it.
            RemoveParametre(entity, data);

            // The inner dictionary is a reference held by DrawSettings, so adding to it here
            // updates the stored table directly.
            if (this.DrawSettings.TryGetValue(entity, out SerializableDictionary<EnumDataToDraw, EnumEmplacementToDraw> dataToDrawsAndEmplacementsToDraw))
            {
                //Si l'entité à dessiner est déja présente dans la Dico
                dataToDrawsAndEmplacementsToDraw.Add(data, emplacement);
            }
            else
            {
                // Reached for a new entity, or when the removal above emptied and dropped the
                // entity's inner dictionary.
                dataToDrawsAndEmplacementsToDraw = new SerializableDictionary<EnumDataToDraw, EnumEmplacementToDraw>();
                dataToDrawsAndEmplacementsToDraw.Add(data, emplacement);
                this.DrawSettings.Add(entity, dataToDrawsAndEmplacementsToDraw);
            }//end if
        }//AddParametre

        /// <summary>
        /// Returns the stored inner dictionary for the entity, so edits to it change the table.
        /// When the entity is absent, a fresh empty dictionary is returned that is not stored, so
        /// edits to that one are lost. DrawSettings must not be null here.
        /// </summary>
        public SerializableDictionary<EnumDataToDraw, EnumEmplacementToDraw> GetParametre4Entity(EnumEntityToDraw entity)
        {
            if (!this.DrawSettings.TryGetValue(entity, out SerializableDictionary<EnumDataToDraw, EnumEmplacementToDraw> dataToDrawAndEmplacementToDraw))
            {
                dataToDrawAndEmplacementToDraw = new SerializableDictionary<EnumDataToDraw, EnumEmplacementToDraw>();
            }//end if

            return dataToDrawAndEmplacementToDraw;
        }//GetParametre4Entity

        /// <summary>
        /// Deletes one pair if present and does nothing when the entity or the data item is
        /// missing; DrawSettings must not be null.
        /// </summary>
        public void RemoveParametre(EnumEntityToDraw entity, EnumDataToDraw data)
        {
            //L'entité à dessiner existe déja dans le Dico
            if (this.DrawSettings.TryGetValue(entity, out SerializableDictionary<EnumDataToDraw, EnumEmplacementToDraw> dataToDrawAndEmplacementToDraw))
            {
                // The scan finds the key; the removal happens inside the loop, and the method
                // returns at once without advancing the enumerator again.
                foreach (var item in dataToDrawAndEmplacementToDraw)
                {
                    if (item.Key == data)
                    {
                        dataToDrawAndEmplacementToDraw.Remove(data);

                        // Dropping an emptied entity keeps the rule that every stored entity has
                        // at least one data item, which AddParametre depends on for its else
                        // branch.
                        if (dataToDrawAndEmplacementToDraw.Count == 0)
                        {
                            this.DrawSettings.Remove(entity);
                        }//end if

                        return;
                    }//end if
                }//next item
            }//end if
        }//RemoveParametre

        #endregion Methodes

        #region Static methods

        /// <summary>
        /// Returns a new list of every EnumEntityToDraw member in ascending value order,
        /// EmptyEntity included, so callers can change it freely.
        /// </summary>
        public static List<EnumEntityToDraw> GetEntitiesToDraw()
        {
            List<EnumEntityToDraw> entities2Draw = new List<EnumEntityToDraw>();

            foreach (EnumEntityToDraw entity in Enum.GetValues(typeof(EnumEntityToDraw)))
            {
                entities2Draw.Add(entity);
            }//next entity

            return entities2Draw;
        }//GetEntitiesToDraw

        /// <summary>
        /// Static catalogue of the data items legal for an entity, in a fixed order; the
        /// constructor seeds from it and GetEmplacementToDraw4EntityData uses it as a gate. An
        /// entity with no case, such as EmptyEntity, gets an empty list.
        /// </summary>
        public static List<EnumDataToDraw> GetDatasToDraw4Entity(EnumEntityToDraw entity)
        {
            List<EnumDataToDraw> data2Draw = new List<EnumDataToDraw>();

            switch (entity)
            {
                case EnumEntityToDraw.AncrageLiaison:
                    data2Draw.Add(EnumDataToDraw.CoteZa);
                    data2Draw.Add(EnumDataToDraw.RaideurK);
                    data2Draw.Add(EnumDataToDraw.PrecontrainteP);
                    break;
                case EnumEntityToDraw.Buton:
                    data2Draw.Add(EnumDataToDraw.CoteZa);
                    data2Draw.Add(EnumDataToDraw.RaideurK);
                    data2Draw.Add(EnumDataToDraw.PrecontrainteP);
                    break;
                case EnumEntityToDraw.ChargeTrapezoidale:
                    data2Draw.Add(EnumDataToDraw.CoteZtEtZb);
                    data2Draw.Add(EnumDataToDraw.SurchargeQhtQhb);
                    break;
                case EnumEntityToDraw.Couche:
                    data2Draw.Add(EnumDataToDraw.Cote);
                    data2Draw.Add(EnumDataToDraw.Nom);
                    data2Draw.Add(EnumDataToDraw.ParamSol);
                    break;
                case EnumEntityToDraw.Ecran:
                    data2Draw.Add(EnumDataToDraw.CotePiedTeteSection);
                    data2Draw.Add(EnumDataToDraw.RaideurSection);
                    break;
                case EnumEntityToDraw.Encastrement:
                    data2Draw.Add(EnumDataToDraw.CoteZ);
                    data2Draw.Add(EnumDataToDraw.RaideurEnRotationRr);
                    break;
                case EnumEntityToDraw.ForceLineaire:
                    data2Draw.Add(EnumDataToDraw.CoteZ);
                    data2Draw.Add(EnumDataToDraw.ForceF);
                    break;
                case EnumEntityToDraw.GradientHydraulique:
                    data2Draw.Add(EnumDataToDraw.CoteZpOuZaXpEtXa);
                    break;
                case EnumEntityToDraw.Moment:
                    data2Draw.Add(EnumDataToDraw.CoteZ);
                    data2Draw.Add(EnumDataToDraw.MomentM);
                    break;
                case EnumEntityToDraw.Nappe:
                    data2Draw.Add(EnumDataToDraw.Cote);
                    break;
                case EnumEntityToDraw.Surcharge:
                    data2Draw.Add(EnumDataToDraw.SurchargeQ);
                    break;
                // Lists PrecontrainteP before RaideurK, unlike Buton and AncrageLiaison, so the
                // seeding order and any display built from this list differ for Tirant.
                case EnumEntityToDraw.Tirant:
                    data2Draw.Add(EnumDataToDraw.CoteZa);
                    data2Draw.Add(EnumDataToDraw.PrecontrainteP);
                    data2Draw.Add(EnumDataToDraw.RaideurK);
                    break;
            }

            return data2Draw;
        }//GetDatasToDraw4Entity

        /// <summary>
        /// Returns boxed EnumEmplacementToDraw values in a List of Enum. For a legal pair the list
        /// starts with Sans followed by the entity-specific choices; for an illegal pair it is
        /// empty. Example: Buton with CoteZa gives Sans, Droite, Milieu, Gauche, while Buton with
        /// Nom gives an empty list.
        /// </summary>
        public static List<Enum> GetEmplacementToDraw4EntityData(EnumEntityToDraw entity, EnumDataToDraw data)
        {
            List<Enum> emplacement = new List<Enum>();

            // Gate on the catalogue, so an illegal pair never receives even Sans; this also makes
            // an unmatched inner switch case below unreachable for legal input.
            if (!GetDatasToDraw4Entity(entity).Contains(data)) { return emplacement; }

            // Always first, so any legal pair has at least one option and index 0 is Sans.
            emplacement.Add(EnumEmplacementToDraw.Sans);

            switch (entity)
            {
                case EnumEntityToDraw.AncrageLiaison:
                    switch (data)
                    {
                        case EnumDataToDraw.CoteZa:
                            emplacement.Add(EnumEmplacementToDraw.Interieur);
                            emplacement.Add(EnumEmplacementToDraw.Exterieur);
                            break;

                        case EnumDataToDraw.RaideurK:
                            emplacement.Add(EnumEmplacementToDraw.Interieur);
                            emplacement.Add(EnumEmplacementToDraw.Exterieur);
                            break;

                        case EnumDataToDraw.PrecontrainteP:
                            emplacement.Add(EnumEmplacementToDraw.Interieur);
                            emplacement.Add(EnumEmplacementToDraw.Exterieur);
                            break;
                    }
                    break;

                case EnumEntityToDraw.Buton:
                    switch (data)
                    {
                        case EnumDataToDraw.CoteZa:
                            emplacement.Add(EnumEmplacementToDraw.Droite);
                            emplacement.Add(EnumEmplacementToDraw.Milieu);
                            emplacement.Add(EnumEmplacementToDraw.Gauche);
                            break;

                        case EnumDataToDraw.RaideurK:
                            emplacement.Add(EnumEmplacementToDraw.Droite);
                            emplacement.Add(EnumEmplacementToDraw.Milieu);
                            emplacement.Add(EnumEmplacementToDraw.Gauche);
                            break;

                        case EnumDataToDraw.PrecontrainteP:
                            emplacement.Add(EnumEmplacementToDraw.Droite);
                            emplacement.Add(EnumEmplacementToDraw.Milieu);
                            emplacement.Add(EnumEmplacementToDraw.Gauche);
                            break;
                    }
                    break;

                case EnumEntityToDraw.ChargeTrapezoidale:
                    switch (data)
                    {
                        case EnumDataToDraw.CoteZtEtZb:
                            emplacement.Add(EnumEmplacementToDraw.Interieur);
                            emplacement.Add(EnumEmplacementToDraw.Exterieur);
                            break;

                        case EnumDataToDraw.SurchargeQhtQhb:
                            emplacement.Add(EnumEmplacementToDraw.Interieur);
                            emplacement.Add(EnumEmplacementToDraw.Exterieur);
                            break;
                    }
                    break;

                case EnumEntityToDraw.Couche:
                    switch (data)
                    {
                        case EnumDataToDraw.Cote:
                            emplacement.Add(EnumEmplacementToDraw.Droite);
                            emplacement.Add(EnumEmplacementToDraw.Milieu);
                            emplacement.Add(EnumEmplacementToDraw.Gauche);
                            break;

                        case EnumDataToDraw.Nom:
                            emplacement.Add(EnumEmplacementToDraw.Droite);
                            emplacement.Add(EnumEmplacementToDraw.Milieu);
                            emplacement.Add(EnumEmplacementToDraw.Gauche);
                            break;

                        case EnumDataToDraw.ParamSol:
                            emplacement.Add(EnumEmplacementToDraw.Droite);
                            emplacement.Add(EnumEmplacementToDraw.Milieu);
                            emplacement.Add(EnumEmplacementToDraw.Gauche);
                            break;
                    }
                    break;

                case EnumEntityToDraw.Ecran:
                    switch (data)
                    {
                        case EnumDataToDraw.CotePiedTeteSection:
                            emplacement.Add(EnumEmplacementToDraw.Droite);
                            emplacement.Add(EnumEmplacementToDraw.Gauche);
                            break;

                        case EnumDataToDraw.RaideurSection:
                            emplacement.Add(EnumEmplacementToDraw.Droite);
                            emplacement.Add(EnumEmplacementToDraw.Gauche);
                            break;
                    }
                    break;

                case EnumEntityToDraw.Encastrement:
                    switch (data)
                    {
                        case EnumDataToDraw.CoteZ:
                            emplacement.Add(EnumEmplacementToDraw.Droite);
                            emplacement.Add(EnumEmplacementToDraw.Gauche);
                            break;

                        case EnumDataToDraw.RaideurEnRotationRr:
                            emplacement.Add(EnumEmplacementToDraw.Droite);
                            emplacement.Add(EnumEmplacementToDraw.Gauche);
                            break;
                    }
                    break;

                case EnumEntityToDraw.ForceLineaire:
                    switch (data)
                    {
                        case EnumDataToDraw.CoteZ:
                            emplacement.Add(EnumEmplacementToDraw.Droite);
                            emplacement.Add(EnumEmplacementToDraw.Gauche);
                            break;

                        case EnumDataToDraw.ForceF:
                            // ForceF is the one pair whose only choice besides Sans is Incline:
                            // Sans, Incline.
                            emplacement.Add(EnumEmplacementToDraw.Incline);
                            break;
                    }
                    break;

                case EnumEntityToDraw.GradientHydraulique:
                    switch (data)
                    {
                        case EnumDataToDraw.CoteZpOuZaXpEtXa:
                            emplacement.Add(EnumEmplacementToDraw.Interieur);
                            emplacement.Add(EnumEmplacementToDraw.Exterieur);
                            break;
                    }
                    break;

                case EnumEntityToDraw.Moment:
                    switch (data)
                    {
                        case EnumDataToDraw.CoteZ:
                            emplacement.Add(EnumEmplacementToDraw.Droite);
                            emplacement.Add(EnumEmplacementToDraw.Gauche);
                            break;

                        case EnumDataToDraw.MomentM:
                            emplacement.Add(EnumEmplacementToDraw.Droite);
                            emplacement.Add(EnumEmplacementToDraw.Gauche);
                            break;
                    }
                    break;

                case EnumEntityToDraw.Nappe:
                    switch (data)
                    {
                        case EnumDataToDraw.Cote:
                            emplacement.Add(EnumEmplacementToDraw.Droite);
                            emplacement.Add(EnumEmplacementToDraw.Milieu);
                            emplacement.Add(EnumEmplacementToDraw.Gauche);
                            break;
                    }
                    break;

                case EnumEntityToDraw.Surcharge:
                    switch (data)
                    {
                        case EnumDataToDraw.SurchargeQ:
                            emplacement.Add(EnumEmplacementToDraw.Droite);
                            emplacement.Add(EnumEmplacementToDraw.Milieu);
                            emplacement.Add(EnumEmplacementToDraw.Gauche);
                            break;
                    }
                    break;

                case EnumEntityToDraw.Tirant:
                    switch (data)
                    {
                        case EnumDataToDraw.CoteZa:
                            emplacement.Add(EnumEmplacementToDraw.Droite);
                            emplacement.Add(EnumEmplacementToDraw.Milieu);
                            emplacement.Add(EnumEmplacementToDraw.Gauche);
                            break;

                        case EnumDataToDraw.PrecontrainteP:
                            // Tirant uses Haut and Bas for PrecontrainteP and RaideurK but Droite,
                            // Milieu and Gauche for CoteZa, so placement sets differ within one
                            // entity.
                            emplacement.Add(EnumEmplacementToDraw.Haut);
                            emplacement.Add(EnumEmplacementToDraw.Bas);
                            break;

                        case EnumDataToDraw.RaideurK:
                            emplacement.Add(EnumEmplacementToDraw.Haut);
                            emplacement.Add(EnumEmplacementToDraw.Bas);
                            break;
                    }
                    break;
            }

            return emplacement;
        }//GetEmplacementToDraw4EntityData

        #endregion Static methods

        #region IEventSource members

        /// <summary>
        /// NonSerialized on the backing fields keeps subscribers out of the serialized state; after
        /// deserialization all three events have no handlers until sinks subscribe again.
        /// </summary>
        [field: NonSerialized]
        public event Action<DrawingSettings> Updated;
        [field: NonSerialized]
        public event Action<DrawingSettings> SaveTo;
        [field: NonSerialized]
        public event Action<DrawingSettings> ShallUnsubscribe;


        /// <summary>
        /// Raises, in order, SaveTo, then Updated if it has handlers, then the parent project's
        /// update notice. SaveTo is invoked directly, so at least one handler must be subscribed,
        /// and ParentProject must be set, which the parameterless constructor alone does not do.
        /// </summary>
        public void OnNeedSaveTo(IEventSinkBase mySinkObject)
        {
            // Save handlers run before update handlers, so anything reacting to Updated sees state
            // that the SaveTo handlers have already processed.
            this.SaveTo(this);
            if (this.Updated != null)
            {
                this.Updated(this);
            }//end if
            // Forwards the change to the owning project after local handlers have run.
            this.ParentProject.FireProjectUpdatedEvent();
        }//OnNeedSaveTo

        /// <summary>
        /// Detaches every subscriber when the dying source type is null or exactly this object's
        /// runtime type; for any other type nothing is cleared, since the event is only a relay.
        /// </summary>
        public void OnDies(IEventSinkBase mySinkObject, Type mySourceType)
        {
            // Uses an exact type match, so a call naming a base or derived type does not clear the
            // handlers.
            if (mySourceType == null || mySourceType == this.GetType())
            {
                this.Updated = null;
                this.SaveTo = null;
                // ShallUnsubscribe is raised once before its own field is cleared so its handlers
                // get a final notice; Updated and SaveTo are already null by then, so those
                // handlers cannot trigger them again on this instance.
                if (ShallUnsubscribe != null) { this.ShallUnsubscribe(this); }
                this.ShallUnsubscribe = null;
            }//end if / sinon, rien, l'événement est un relai d'événement
        }//OnDies


        #endregion IEventSource members
    }//classe DrawingSettings
}//namespace
