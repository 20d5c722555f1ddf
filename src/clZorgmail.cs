/*
 * Copies one ZorgMail address-book row onto a general practitioner record. The row is read first,
 * its fields become one set of parameters, and then an insert or an update runs, depending on
 * whether the practitioner number already exists.
 */
using System;
using System.Data;
using System.Threading.Tasks;

namespace BeterSysUtil
{
    /// <summary>
    /// Koppeling tussen het ZorgMail-adresboek (BSccZorgmailAdresboek) en de huisartsen (BSccHuisArtsen).
    /// </summary>
    public static class clZorgmail
    {
        /// <summary>
        /// Koppelt adresboekregel ZorgmailID aan huisarts HuisArtsNummer: een bestaande huisarts krijgt
        /// het ZorgMail-adres en de niet-lege adres- en telefoongegevens uit het adresboek; bestaat het
        /// nummer nog niet, dan wordt de huisarts met die gegevens toegevoegd.
        /// </summary>
        public static async Task<bool> BijwerkenHuisarts(int ZorgmailID, int HuisArtsNummer)
        {
            DataTable dtAdres = await BeterSysDataLayer.DataLaagSql.dtAlgemeenAsync("Select * from BSccZorgmailAdresboek where ID = @id",
                BeterSysDataLayer.DataLaagSql.Par("@id", ZorgmailID));
            if (dtAdres.Rows.Count == 0) return false;
            DataRow z = dtAdres.Rows[0];
            // ToString turns a DBNull column into an empty string, which the update below reads as
            // "keep the current value".
            MySqlConnector.MySqlParameter[] p =
            {
                BeterSysDataLayer.DataLaagSql.Par("@nr", HuisArtsNummer),
                BeterSysDataLayer.DataLaagSql.Par("@naam", z["DisplayName"].ToString()),
                BeterSysDataLayer.DataLaagSql.Par("@straat", z["Street"].ToString()),
                BeterSysDataLayer.DataLaagSql.Par("@huisnr", z["HouseNumber"].ToString()),
                BeterSysDataLayer.DataLaagSql.Par("@pc", z["PostalCode"].ToString()),
                BeterSysDataLayer.DataLaagSql.Par("@plaats", z["Locality"].ToString()),
                BeterSysDataLayer.DataLaagSql.Par("@tel", z["TelephoneNumber"].ToString()),
                BeterSysDataLayer.DataLaagSql.Par("@zmid", ZorgmailID),
                BeterSysDataLayer.DataLaagSql.Par("@zmadres", z["MailAddress"].ToString())
            };
            DataTable dtHuisarts = await BeterSysDataLayer.DataLaagSql.dtAlgemeenAsync("Select HuisArtsNummer from BSccHuisArtsen where HuisArtsNummer = @nr",
                BeterSysDataLayer.DataLaagSql.Par("@nr", HuisArtsNummer));
            if (dtHuisarts.Rows.Count == 0)
            {
                // A new record uses DisplayName for both HuisArtsNaam and HuisArtsRoepNaam and is
                // marked as active.
                await BeterSysDataLayer.DataLaagSql.RunSQLAsync("Insert into BSccHuisArtsen (HuisArtsNummer, HuisArtsNaam, HuisArtsRoepNaam, HuisArtsAdres, HuisArtsHuisNummer, HuisArtsPostCode," +
                    " HuisArtsPlaats, HuisArtsTelefoon, HuisArtsZorgmailID, HuisArtsZorgmailAdres, HuisArtsActief)" +
                    " values (@nr, @naam, @naam, @straat, @huisnr, @pc, @plaats, @tel, @zmid, @zmadres, true)", p);
            }
            else
            {
                // The name and the active flag are left as they are. Each address or phone column
                // is replaced only when the address book has a value: an empty Street keeps the
                // stored HuisArtsAdres, while a filled one overwrites it. The ZorgMail ID and
                // address are always written, even when empty.
                await BeterSysDataLayer.DataLaagSql.RunSQLAsync("Update BSccHuisArtsen set HuisArtsZorgmailID = @zmid, HuisArtsZorgmailAdres = @zmadres," +
                    " HuisArtsAdres = if(@straat = '', HuisArtsAdres, @straat), HuisArtsHuisNummer = if(@huisnr = '', HuisArtsHuisNummer, @huisnr)," +
                    " HuisArtsPostCode = if(@pc = '', HuisArtsPostCode, @pc), HuisArtsPlaats = if(@plaats = '', HuisArtsPlaats, @plaats)," +
                    " HuisArtsTelefoon = if(@tel = '', HuisArtsTelefoon, @tel) where HuisArtsNummer = @nr", p);
            }
            // The result of RunSQLAsync is not checked, so true only means that the address-book
            // row was found.
            return true;
        }
    }
}
