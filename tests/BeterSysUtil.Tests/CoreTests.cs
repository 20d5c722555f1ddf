using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace BeterSysUtil.Tests
{
    [Collection("db")]
    public class CoreTests
    {
        public CoreTests()
        {
            Database.Voer("delete from BS01Patient where PatientNummer between 40000 and 40999");
            Database.Voer("delete from BS01PatientAdres where PAdrNummer between 40000 and 40999");
            Patient(40001, "zoektest, a.", "1961-01-02");
            Patient(40002, "zoektest, b.", "1962-03-04");
        }

        private static void Patient(int nummer, string naam, string geboren)
        {
            Database.Voer("insert into BS01Patient (PatientNummer, PatientNaam, PatientMaatschappelijkeNaam, PatientGeboorteDatum, PAdrNummer) values (" + nummer + ", '" + naam + "', '" + naam + "', '" + geboren + "', " + nummer + ")");
            Database.Voer("insert into BS01PatientAdres (PAdrNummer, PatientNummer, PAdrDatumIngang, PAdrPlaats) values (" + nummer + ", " + nummer + ", '2020-01-01', 'Utrecht')");
        }

        [Fact]
        public void PatientSearchOnASharedNameReturnsTheChosenPatient()
        {
            Func<FrmBSPatientZoek2, DataGridView> grid = zoek => (DataGridView)zoek.Controls.Find("dgvPatienten", true)[0];
            Dialogen.Beantwoord<FrmBSPatientZoek2>(zoek =>
            {
                int rij = grid(zoek).Rows[0].Cells["PatientNummer"].Value.ToString() == "40002" ? 0 : 1;
                typeof(FrmBSPatientZoek2).GetMethod("dgvPatienten_CellDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(zoek, new object[] { grid(zoek), new DataGridViewCellEventArgs(0, rij) });
            }, zoek => grid(zoek).Rows.Count >= 2 && grid(zoek).Rows[1].Cells["PatientNummer"].Value != null);
            Assert.Equal(40002, Formulieren.PatientZoek(1, "zoektest", true, new Point(10, 10)));
        }

        [Fact]
        public void PatientSearchFindsABirthDateOrANumberDirectly()
        {
            Assert.Equal(40001, Formulieren.PatientZoek(1, "02-01-1961", true));
            Assert.Equal(40002, Formulieren.PatientZoek(1, "40002", true));
        }

        [Fact]
        public void PatientSearchWithoutMatchAsksToAddOne()
        {
            Dialogen.BeantwoordMelding(DialogResult.No);
            Assert.Equal(-1, Formulieren.PatientZoek(1, "niemandheetzo", true));
            Dialogen.BeantwoordMelding(DialogResult.Yes);
            Assert.Equal(-2, Formulieren.PatientZoek(1, "niemandheetzo", false));
        }
    }
}
