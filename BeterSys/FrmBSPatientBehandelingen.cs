using BeterSysUtil;

namespace BeterSys
{
    /// <summary>
    /// The user's patient-dossier screen (BSccGebruikers.PatientDossierFormulier, default this one): the plainest one.
    /// </summary>
    public class FrmBSPatientBehandelingen : FrmBSPatientStandaard
    {
    }
}
