/*
 * Keeps a user's patient dossier permissions as 22 boolean flags and converts them to and from one
 * integer in the AuthPatientDossier column of BSccGebruikers for the current user.
 * AuthorisatiesLees loads the integer and peels bits off from bit 21 down to bit 0 through
 * ZoekBevoegdheid. AuthorisatiesSchrijf adds 2 to the power of each set flag's bit and writes the
 * sum back. Both methods give each flag the same fixed bit, so a flag keeps its meaning across a
 * read and a write.
 */
using System;

namespace BeterSysUtil
{
    public class clBevoegdhedenPatientDossier
    {
        /// <summary>
        /// The flags are declared in bit order: DOT is bit 1, each following flag is one higher up
        /// to Intake at bit 21, and Ruler, declared last, is bit 0.
        /// </summary>
        public bool clAuthDOT { get; set; }
        public bool clAuthBehandelingen { get; set; }
        public bool clAuthNVZ { get; set; }
        public bool clAuthInjectable { get; set; }
        public bool clAuthGrouper { get; set; }
        public bool clAuthRappel { get; set; }
        public bool clAuthAfspraken { get; set; }
        public bool clAuthFoto { get; set; }
        public bool clAuthScan { get; set; }
        public bool clAuthBrief { get; set; }
        public bool clAuthContact { get; set; }
        public bool clAuthCRM { get; set; }
        public bool clAuthOutput { get; set; }
        public bool clAuthStam { get; set; }
        public bool clAuthAdres { get; set; }
        public bool clAuthVerzekering { get; set; }
        public bool clAuthFactuur { get; set; }
        public bool clAuthDBCFact { get; set; }
        public bool clAuthDebiteur { get; set; }
        public bool clAuthAnamnese { get; set; }
        public bool clAuthIntake { get; set; }
        public bool clAuthRuler { get; set; }

       /// <summary>
       /// Fills every flag from the stored integer and always returns true. The calls must run from
       /// bit 21 down to bit 0, because ZoekBevoegdheid subtracts each bit it finds and a lower bit
       /// is only tested correctly once all higher ones are gone. Example: 2097185 sets Intake
       /// (2097152) and leaves 33, then sets Grouper (32) and leaves 1, then sets Ruler (1).
       /// </summary>
       public bool AuthorisatiesLees()
        {
            System.Data.DataTable dtGebruiker = ScriptaUtil.ScriptaMySql.LeesMetParameters("", "Select AuthPatientDossier from BSccGebruikers where GebruikersNaam = @gebruiker",
                new MySqlConnector.MySqlParameter("@gebruiker", ZendatixUtil.Program.Gebruiker));
            // A user with no row gets 0, which leaves every flag false.
            int Bevoegdheden = dtGebruiker.Rows.Count == 0 ? 0 : Convert.ToInt32(dtGebruiker.Rows[0]["AuthPatientDossier"]);
            clAuthIntake = ZoekBevoegdheid(ref Bevoegdheden, 21);
            clAuthAnamnese = ZoekBevoegdheid(ref Bevoegdheden, 20);
            clAuthDebiteur = ZoekBevoegdheid(ref Bevoegdheden, 19);
            clAuthDBCFact = ZoekBevoegdheid(ref Bevoegdheden, 18);
            clAuthFactuur = ZoekBevoegdheid(ref Bevoegdheden, 17);
            clAuthVerzekering = ZoekBevoegdheid(ref Bevoegdheden, 16);
            clAuthAdres = ZoekBevoegdheid(ref Bevoegdheden, 15);
            clAuthStam = ZoekBevoegdheid(ref Bevoegdheden, 14);
            clAuthOutput = ZoekBevoegdheid(ref Bevoegdheden, 13);
            clAuthCRM = ZoekBevoegdheid(ref Bevoegdheden, 12);
            clAuthContact = ZoekBevoegdheid(ref Bevoegdheden, 11);
            clAuthBrief = ZoekBevoegdheid(ref Bevoegdheden, 10);
            clAuthScan = ZoekBevoegdheid(ref Bevoegdheden, 9);
            clAuthFoto = ZoekBevoegdheid(ref Bevoegdheden, 8);
            clAuthAfspraken = ZoekBevoegdheid(ref Bevoegdheden, 7);
            clAuthRappel = ZoekBevoegdheid(ref Bevoegdheden, 6);
            clAuthGrouper = ZoekBevoegdheid(ref Bevoegdheden, 5);
            clAuthInjectable = ZoekBevoegdheid(ref Bevoegdheden, 4);
            clAuthNVZ = ZoekBevoegdheid(ref Bevoegdheden, 3);
            clAuthBehandelingen = ZoekBevoegdheid(ref Bevoegdheden, 2);
            clAuthDOT = ZoekBevoegdheid(ref Bevoegdheden, 1);
            clAuthRuler = ZoekBevoegdheid(ref Bevoegdheden, 0);
            return true;
        }

        /// <summary>
        /// Each set flag adds its own power of two, so the sum is at most 4194303 (2^22 − 1) and
        /// fits in an int. The method returns the result of ZendatixMySql.RunSQL.
        /// </summary>
        public bool AuthorisatiesSchrijf()
        {
            int Bevoegdheden = 0;
            if (clAuthIntake)
                Bevoegdheden = Bevoegdheden + Convert.ToInt32(Math.Pow(2, 21));
            if (clAuthAnamnese)
                Bevoegdheden = Bevoegdheden + Convert.ToInt32(Math.Pow(2, 20));
            if (clAuthDebiteur)
                Bevoegdheden = Bevoegdheden + Convert.ToInt32(Math.Pow(2, 19));
            if (clAuthDBCFact)
                Bevoegdheden = Bevoegdheden + Convert.ToInt32(Math.Pow(2, 18));
            if (clAuthFactuur)
                Bevoegdheden = Bevoegdheden + Convert.ToInt32(Math.Pow(2, 17));
            if (clAuthVerzekering)
                Bevoegdheden = Bevoegdheden + Convert.ToInt32(Math.Pow(2, 16));
            if (clAuthAdres)
                Bevoegdheden = Bevoegdheden + Convert.ToInt32(Math.Pow(2, 15));
            if (clAuthStam)
                Bevoegdheden = Bevoegdheden + Convert.ToInt32(Math.Pow(2, 14));
            if (clAuthOutput)
                Bevoegdheden = Bevoegdheden + Convert.ToInt32(Math.Pow(2, 13));
            if (clAuthCRM)
                Bevoegdheden = Bevoegdheden + Convert.ToInt32(Math.Pow(2, 12));
            if (clAuthContact)
                Bevoegdheden = Bevoegdheden + Convert.ToInt32(Math.Pow(2, 11));
            if (clAuthBrief)
                Bevoegdheden = Bevoegdheden + Convert.ToInt32(Math.Pow(2, 10));
            if (clAuthScan)
                Bevoegdheden = Bevoegdheden + Convert.ToInt32(Math.Pow(2, 9));
            if (clAuthFoto)
                Bevoegdheden = Bevoegdheden + Convert.ToInt32(Math.Pow(2, 8));
            if (clAuthAfspraken)
                Bevoegdheden = Bevoegdheden + Convert.ToInt32(Math.Pow(2, 7));
            if (clAuthRappel)
                Bevoegdheden = Bevoegdheden + Convert.ToInt32(Math.Pow(2, 6));
            if (clAuthGrouper)
                Bevoegdheden = Bevoegdheden + Convert.ToInt32(Math.Pow(2, 5));
            if (clAuthInjectable)
                Bevoegdheden = Bevoegdheden + Convert.ToInt32(Math.Pow(2, 4));
            if (clAuthNVZ)
                Bevoegdheden = Bevoegdheden + Convert.ToInt32(Math.Pow(2, 3));
            if (clAuthBehandelingen)
                Bevoegdheden = Bevoegdheden + Convert.ToInt32(Math.Pow(2, 2));
            if (clAuthDOT)
                Bevoegdheden = Bevoegdheden + Convert.ToInt32(Math.Pow(2, 1));
            if (clAuthRuler)
                Bevoegdheden = Bevoegdheden + Convert.ToInt32(Math.Pow(2, 0));
            // Writes the combined value to the row of the user named in
            // ZendatixUtil.Program.Gebruiker, the same user AuthorisatiesLees reads.
            string MySQL = "Update BSccGebruikers set AuthPatientDossier = " + Bevoegdheden + " where GebruikersNaam = '" + ZendatixUtil.Program.Gebruiker + "';";

            return ZendatixUtil.ZendatixMySql.RunSQL(MySQL);
        }
     /// <summary>
     /// Tests one bit of the remaining value by comparison rather than masking. If the value is at
     /// least 2 to the power Volgnummer, that power is subtracted through the ref parameter and the
     /// method returns true. This gives the right bit only when every higher bit has already been
     /// removed, and it assumes the stored value holds no bits above 21.
     /// </summary>
     private bool ZoekBevoegdheid(ref int Bevoegdheden, int Volgnummer)
            {
                 if (Bevoegdheden >= Math.Pow(2, Volgnummer))
                    {
                        Bevoegdheden = Bevoegdheden - Convert.ToInt32(Math.Pow(2, Volgnummer));
                        return true;
                    }
                else
                    {
                        return false;
                    }
            }

    }
}
