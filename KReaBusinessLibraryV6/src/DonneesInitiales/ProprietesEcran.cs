/*
 * Holds a project's wall definition: head and toe levels, a cylindrical-enclosure flag, a BetaD
 * factor and a list of cross sections. Reading Sections sorts the list with
 * SectionEcran.CompareSectionsByCote and renumbers it from 1, which needs ParentDonneesProjet and
 * its project to be set once two or more sections exist. CheckIntegrity validates the sections and
 * checks the head level against the first sorted section, with extra rules when isAmretain is
 * true. Sinks interact with the object through the SaveTo, Updated and ShallUnsubscribe events.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Validation;
using KReaBusinessLibraryV6.Helpers;

namespace KReaBusinessLibraryV6.DonneesInitiales
{
    public class ProprietesEcran : IEventSource<ProprietesEcran>, ITransposable, Actions.IValidatableModel
    {
        /// <summary>
        /// Backing list: internal code that reads it directly sees the order left by the last read
        /// of Sections.
        /// </summary>
        internal List<SectionEcran> _Sections;
        [XmlIgnore]
        public DonneesProjet ParentDonneesProjet { get; internal set; }
        public Data CotePiedEcran { get; set; }
        public Data CoteTeteEcran { get; set; }
        public bool EnceinteCylindrique { get; set; }

        public List<SectionEcran> Sections
        {
            get
            {
                // The list is sorted and renumbered on every read, so after a get Numero matches
                // position 1 to n. The comparer dereferences ParentDonneesProjet.ParentProject.
                _Sections.Sort((SectionEcran a, SectionEcran b) => SectionEcran.CompareSectionsByCote(ParentDonneesProjet.ParentProject, a, b));
                int i = 1;
                foreach (SectionEcran section in _Sections)
                {
                    section.Numero = i;
                    i++;
                }

                return _Sections;
            }
            set
            {
                _Sections = value;
            }
        }

        private bool _appliquerModificationFacteurBetaD = false;
        public bool AppliquerModificationFacteurBetaD
        {
            get
            {
                // The stored flag counts only when the first section has a sheet-pile assistant
                // that allows the BetaD change, so an assigned true can read back as false. With
                // no sections the result is false.
                return _appliquerModificationFacteurBetaD
                       && _Sections.Count > 0
                       && _Sections[0].AssistantParoi.AssistantParoiRideauPalplanche != null
                       && _Sections[0].AssistantParoi.AssistantParoiRideauPalplanche.IsModificationBetaDAllowed;
            }
            set
            {
                _appliquerModificationFacteurBetaD = value;
            }
        }

        public Data BetaD { get; set; }

        public ProprietesEcran()
        {
            CoteTeteEcran = new Data("zt", EnumDataType.DistanceCote);
            CotePiedEcran = new Data("zf", EnumDataType.DistanceCote);
            EnceinteCylindrique = false;
            AppliquerModificationFacteurBetaD = false;
            BetaD = new Data("BetaD", EnumDataType.SansUnite);
            Sections = new List<SectionEcran>();
        }

        /// <summary>
        /// Passes refValue to the head level and to each section; CotePiedEcran and BetaD are left
        /// unchanged.
        /// </summary>
        public void Transpose(double refValue)
        {
            CoteTeteEcran.Transpose(refValue);
            foreach (SectionEcran section in Sections)
            {
                section.Transpose(refValue);
            }
        }

        #region Update
        /// <summary>
        /// Assigne le contenu 'by value' de la source à cet objet
        /// </summary>
        public void CopyFrom(ProprietesEcran source)
        {
            // The parent is copied first because Sections.Clear and Sections.Add both go through
            // the sorting getter, which uses this object's parent once two or more sections are
            // present. Each section is duplicated through new SectionEcran, and the flag copied is
            // the source's gated value.
            ParentDonneesProjet = source.ParentDonneesProjet;
            CoteTeteEcran.CopyFrom(source.CoteTeteEcran);
            EnceinteCylindrique = source.EnceinteCylindrique;
            AppliquerModificationFacteurBetaD = source.AppliquerModificationFacteurBetaD;
            BetaD.CopyFrom(source.BetaD);

            Sections.Clear();
            foreach (SectionEcran section in source.Sections)
            {
                Sections.Add(new SectionEcran(section));
            }
        }
        #endregion Update

        private bool CheckIntegrity(Project project, bool isAmretain)
        {
            bool validationOK = true;

            // The && chain short-circuits, so once any check fails, later sections are not
            // checked.
            validationOK = validationOK && (Sections.Count > 0);
            foreach (SectionEcran section in Sections)
            {
                validationOK = validationOK && section.CheckIntegrity(project);
            }

            // The head level is reparsed, and when it is valid the normalized value is copied back
            // into CoteTeteEcran before it is compared with the first section. Otherwise
            // validation simply fails.
            Data checkedDataFormat = DataHelper.CheckDataFormat(CoteTeteEcran);
            if (!DataHelper.IsNullOrVoid(checkedDataFormat))
            {
                CoteTeteEcran.CopyFrom(checkedDataFormat);
                // An empty section list also records the head-level error; the message key depends
                // on isAmretain.
                if (Sections.Count == 0 ||
                    SoilHelper.Point1EstEnDessousDePoint2(checkedDataFormat, Sections[0].CoteSection, project.ProjectOptions.TypeProjetCotesProfondeurs))
                {
                    string errorLabel = string.Empty;

                    if (isAmretain)
                    {
                        errorLabel = "DefinitionEcranForm.CoteTeteEcranAMRetain";
                    }
                    else
                    {
                        errorLabel = "DefinitionEcranForm.CoteTeteEcran";
                    }
                    CoteTeteEcran.ErrorMessages.Add(errorLabel);
                    validationOK = false;
                }
            }
            else
            {
                validationOK = false;
            }

            // In this mode the first section must reference a sheet pile and BetaD must parse, and
            // only a valid BetaD is normalized in place.
            if (isAmretain)
            {
                // Pour AMRetain, la coupe transversale doit être associée à une fiche
                if (Sections.Count > 0 && Sections[0].AssistantParoi.AssistantParoiRideauPalplanche == null)
                {
                    Sections[0].CoteSection.ErrorMessages.Add("DefinitionEcranForm.NoPileSelected");
                    validationOK = false;
                }

                // Et il faut définir un facteur Beta_d
                checkedDataFormat = DataHelper.CheckDataFormat(BetaD);
                if (!DataHelper.IsNullOrVoid(checkedDataFormat))
                {
                    BetaD.CopyFrom(checkedDataFormat);
                }
                else
                {
                    validationOK = false;
                }
            }



            return validationOK;
        }

        public Data GetNiveauPiedEcranInitial()
        {
            // 3D projects take the bottom from ProjectHelper. Otherwise the toe is a new Data
            // holding the level of the last section after sorting, or an empty zf value when no
            // section exists.
            if (ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjet == EnumTypeProjet.Ecran3D)
            {
                return ProjectHelper.Get3DWallBottomValue(ParentDonneesProjet.ParentProject);
            }
            // Else, other is simply the lowest section defined
            return Sections.Count > 0 ? new Data("zf", Sections[Sections.Count - 1].CoteSection.Value, EnumDataType.DistanceCote) : new Data("zf", EnumDataType.DistanceCote);
        }




        #region IEventSource and Co
        public event Action<ProprietesEcran> Updated;
        public event Action<ProprietesEcran> SaveTo;
        public event Action<ProprietesEcran> ShallUnsubscribe;

        public void OnNeedSaveTo(IEventSinkBase mySinkObject)
        {
            SaveTo(this); // Send event to IEventSinkBase
            Updated?.Invoke(this);
        }

        public void OnDies(IEventSinkBase mySinkObject, Type mySourceType)
        {
            if (!(mySourceType == null || mySourceType == GetType()))
            {
                return;
            }

            Updated = null;
            SaveTo = null;
            ShallUnsubscribe?.Invoke(this); // Send unsubscribe to IEventSinkBase
            ShallUnsubscribe = null;
        }
        #endregion IEventSource and Co

        #region IValidatableModel
        /// <summary>
        /// Determines whether this instance check integrity.
        /// Whether the data 'CoteTeteEcran' is valid (set as string and not number) and in the correct order (comparing to <see cref="Sections"/>[0])
        /// !!MUST BE PROJECT OK !!
        /// </summary>
        public bool CheckIntegrity()
        {
            // The second argument turns on the extra sheet-pile and BetaD checks when
            // Configuration.ProgramName equals the EnumProgram value tested here.
            var myB = CheckIntegrity(ParentDonneesProjet.ParentProject, Configuration.ProgramName == Configuration.EnumProgram.AMRetain);
            return myB;
        }
        #endregion IValidatableModel
    }

}
