using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BeterSysDataLayer.BSccBevoegdheidCategorieen
{
    /// <summary>
    /// Bevoegdheidcategorieën (BSccBevoegdheidCategorieen).
    /// </summary>
    public class BevoegdheidCategorieen
    {
        /// <summary>
        /// Actieve categorieën, met per categorie BevoegdheidCategorieVestigingGranted voor de
        /// huidige vestiging (null als de vestiging er geen regel voor heeft).
        /// </summary>
        public static DataTable dtBevoegdheidCategorieenActief
        {
            get
            {
                return DataLaagSql.dtAlgemeen("Select Categorieen.*, Vestiging.BevoegdheidCategorieVestigingGranted from BSccBevoegdheidCategorieen as Categorieen" +
                    " left outer join (Select * from BSccBevoegdheidCategorieVestiging where BevoegdheidVestigingNummer = @vest) as Vestiging" +
                    " on Categorieen.CategorieNummer = Vestiging.BevoegdheidCategorieNummer" +
                    " where Categorieen.CategorieActief = true order by Categorieen.CategorieCode",
                    DataLaagSql.Par("@vest", BeterSysUtil.Program.Vestiging));
            }
        }
    }
}
