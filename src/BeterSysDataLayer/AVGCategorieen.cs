/*
 * Reads the AVG categories of the current vestiging, ordered by AVGCategorieCode; every get runs a
 * new query and returns a new table, with nothing cached.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BeterSysDataLayer.AVGCategorieen
{
    /// <summary>
    /// AVG-categorieën (BS{vv}AVGCategorieen).
    /// </summary>
    public class AVGCategorieen
    {
        public static DataTable dtAVGCategorieen
        {
            get { return DataLaagSql.dtAlgemeen("Select * from " + DataLaagSql.Tabel("AVGCategorieen") + " order by AVGCategorieCode"); }
        }
    }
}
