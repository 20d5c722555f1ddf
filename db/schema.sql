-- MariaDB schema of database admin_betersys: the shared BScc* tables and the tables of vestiging 1 (BS01*),
-- with the columns the library reads and writes, and the rows needed to start. Re-runnable: drops the database first.
-- The code writes '' into number and date columns and text into flags, as a lax server accepts.
SET GLOBAL sql_mode = 'NO_ENGINE_SUBSTITUTION';
DROP DATABASE IF EXISTS admin_betersys;
CREATE DATABASE IF NOT EXISTS admin_betersys CHARACTER SET utf8mb4;
USE admin_betersys;

-- Shared tables (BScc*)
CREATE TABLE IF NOT EXISTS `BSccAGBHuisartsen` (
  `ZipCode` VARCHAR(255) DEFAULT NULL,
  `AGB` VARCHAR(255) DEFAULT NULL,
  `Name` VARCHAR(255) DEFAULT NULL,
  `City` VARCHAR(255) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BSccAfdrukFontsStandaard` (
  `FontOmschrijving` TEXT DEFAULT NULL,
  `FontBold` TINYINT(1) NOT NULL DEFAULT 0,
  `FontItalic` TINYINT(1) NOT NULL DEFAULT 0,
  `FontName` VARCHAR(255) DEFAULT NULL,
  `FontSize` DECIMAL(12,2) DEFAULT NULL,
  `FontStrikeout` TINYINT(1) NOT NULL DEFAULT 0,
  `FontUnderline` TINYINT(1) NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS `BSccAfleidingBehandelas` (
  `SpecialismeCode` VARCHAR(255) DEFAULT NULL,
  `IngangsDatum` DATE DEFAULT NULL,
  `EindDatum` DATE DEFAULT NULL,
  `Setting` VARCHAR(255) DEFAULT NULL,
  `VK_1` VARCHAR(255) DEFAULT NULL,
  `VK_2` VARCHAR(255) DEFAULT NULL,
  `VK_3` VARCHAR(255) DEFAULT NULL,
  `VK_4` VARCHAR(255) DEFAULT NULL,
  `VK_5` VARCHAR(255) DEFAULT NULL,
  `VK_6` VARCHAR(255) DEFAULT NULL,
  `VK_7` VARCHAR(255) DEFAULT NULL,
  `VK_8` VARCHAR(255) DEFAULT NULL,
  `VK_9` VARCHAR(255) DEFAULT NULL,
  `VK_10` VARCHAR(255) DEFAULT NULL,
  `VK_11` VARCHAR(255) DEFAULT NULL,
  `VK_12` VARCHAR(255) DEFAULT NULL,
  `VK_13` VARCHAR(255) DEFAULT NULL,
  `VK_14` VARCHAR(255) DEFAULT NULL,
  `VK_15` VARCHAR(255) DEFAULT NULL,
  `VK_16` VARCHAR(255) DEFAULT NULL,
  `VK_17` VARCHAR(255) DEFAULT NULL,
  `VK_18` VARCHAR(255) DEFAULT NULL,
  `VK_19` VARCHAR(255) DEFAULT NULL,
  `VK_20` VARCHAR(255) DEFAULT NULL,
  `Vrt_1` VARCHAR(255) DEFAULT NULL,
  `Vrt_2` VARCHAR(255) DEFAULT NULL,
  `Vrt_3` VARCHAR(255) DEFAULT NULL,
  `Vrt_4` VARCHAR(255) DEFAULT NULL,
  `Vrt_5` VARCHAR(255) DEFAULT NULL,
  `Vrt_6` VARCHAR(255) DEFAULT NULL,
  `Vrt_7` VARCHAR(255) DEFAULT NULL,
  `Vrt_8` VARCHAR(255) DEFAULT NULL,
  `Vrt_9` VARCHAR(255) DEFAULT NULL,
  `Vrt_10` VARCHAR(255) DEFAULT NULL,
  `Vrt_1_aant` VARCHAR(255) DEFAULT NULL,
  `Vrt_2_aant` VARCHAR(255) DEFAULT NULL,
  `Vrt_3_aant` VARCHAR(255) DEFAULT NULL,
  `Vrt_4_aant` VARCHAR(255) DEFAULT NULL,
  `Vrt_5_aant` VARCHAR(255) DEFAULT NULL,
  `Vrt_6_aant` VARCHAR(255) DEFAULT NULL,
  `Vrt_7_aant` VARCHAR(255) DEFAULT NULL,
  `Vrt_8_aant` VARCHAR(255) DEFAULT NULL,
  `Vrt_9_aant` VARCHAR(255) DEFAULT NULL,
  `Vrt_10_aant` VARCHAR(255) DEFAULT NULL,
  `Diagnose` VARCHAR(255) DEFAULT NULL,
  `Zorgtype` VARCHAR(255) DEFAULT NULL,
  `AfgeleideBehandelas` VARCHAR(255) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BSccAfspraakBeschikbaar` (
  `AfspraakBNummer` INT DEFAULT NULL,
  `SpecialismeNummer` INT DEFAULT NULL,
  `AfspraakBDatum` DATE DEFAULT NULL,
  `AfspraakBTijdVan` TIME DEFAULT NULL,
  `AfspraakBTijdTot` TIME DEFAULT NULL,
  `AfspraakBLocatie` INT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BSccApotheken` (
  `ApotheekNummer` INT NOT NULL,
  `ApotheekPlaats` VARCHAR(255) DEFAULT NULL,
  `ApotheekActief` TINYINT(1) NOT NULL DEFAULT 0,
  `ApotheekRoepnaam` VARCHAR(255) DEFAULT NULL,
  `ApotheekPostcode` VARCHAR(255) DEFAULT NULL,
  `ZorgmailAdres` VARCHAR(255) DEFAULT NULL,
  `ApotheekAGB` VARCHAR(255) DEFAULT NULL,
  `ApotheekAdres` VARCHAR(255) DEFAULT NULL,
  `ApotheekEmail` VARCHAR(255) DEFAULT NULL,
  `ApotheekNaam` VARCHAR(255) DEFAULT NULL,
  `ApotheekTelefax` VARCHAR(255) DEFAULT NULL,
  `ApotheekTelefoon` VARCHAR(255) DEFAULT NULL,
  PRIMARY KEY (`ApotheekNummer`)
);
CREATE TABLE IF NOT EXISTS `BSccArtikelGroep` (
  `ArtikelGroepVolgnummer` INT DEFAULT NULL,
  `ArtikelGroep` VARCHAR(255) DEFAULT NULL,
  `ArtikelGroepActief` TINYINT(1) NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS `BSccBehandelAs` (
  `Behandelcode` VARCHAR(255) DEFAULT NULL,
  `BehandelcodeOmschrijving` TEXT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BSccBehandelcode` (
  `SpecialismeCode` VARCHAR(255) DEFAULT NULL,
  `BehandelcodeDatumVan` DATE DEFAULT NULL,
  `BehandelcodeDatumTot` DATE DEFAULT NULL,
  `Behandelcode` VARCHAR(255) DEFAULT NULL,
  `BehandelcodeOmschrijving` TEXT DEFAULT NULL,
  `ICD10Verplicht` TINYINT(1) NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS `BSccBevoegdheden` (
  `BevoegdheidNummer` INT NOT NULL,
  `CategorieNummer` INT DEFAULT NULL,
  `BevoegdheidCode` VARCHAR(255) DEFAULT NULL,
  `BevoegdheidText` VARCHAR(255) DEFAULT NULL,
  PRIMARY KEY (`BevoegdheidNummer`)
);
CREATE TABLE IF NOT EXISTS `BSccBevoegdhedenConversie` (
  `BevoegdheidConversieNummer` INT NOT NULL,
  `AuthVeldNietInCode` VARCHAR(255) DEFAULT NULL,
  `BevoegdheidNummer` INT DEFAULT NULL,
  `BevoegdheidGebruikerVeld` VARCHAR(255) DEFAULT NULL,
  `AuthVeldVerwijderd` TINYINT(1) NOT NULL DEFAULT 0,
  PRIMARY KEY (`BevoegdheidConversieNummer`)
);
CREATE TABLE IF NOT EXISTS `BSccBevoegdheidCategorieVestiging` (
  `BevoegdheidVestigingNummer` INT DEFAULT NULL,
  `BevoegdheidCategorieVestigingGranted` TINYINT(1) NOT NULL DEFAULT 0,
  `BevoegdheidCategorieNummer` INT DEFAULT NULL,
  `BevoegdheidCategorieVestigingNummer` INT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BSccBevoegdheidCategorieen` (
  `CategorieNummer` INT NOT NULL,
  `CategorieActief` TINYINT(1) NOT NULL DEFAULT 0,
  `CategorieCode` VARCHAR(255) DEFAULT NULL,
  `CategorieVestiging` TINYINT(1) NOT NULL DEFAULT 0,
  `CategorieOmschrijving` TEXT DEFAULT NULL,
  PRIMARY KEY (`CategorieNummer`)
);
CREATE TABLE IF NOT EXISTS `BSccBriefVelden` (
  `TableName` VARCHAR(255) DEFAULT NULL,
  `Veldnaam` VARCHAR(255) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BSccComplicaties` (
  `ComplicatieCode` VARCHAR(255) DEFAULT NULL,
  `ComplicatieID` INT DEFAULT NULL,
  `ComplicatieOmschrijving` TEXT DEFAULT NULL,
  `ComplicatieSpecialismeCode` VARCHAR(255) DEFAULT NULL,
  `ComplicatieVestiging` VARCHAR(255) DEFAULT NULL,
  `ComplicatieActief` TINYINT(1) NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS `BSccDBCTarieven` (
  `AGBSpecialisme` VARCHAR(255) DEFAULT NULL,
  `DeclaratieCode` VARCHAR(255) DEFAULT NULL,
  `IngangsDatum` DATE DEFAULT NULL,
  `Kostensoort` DECIMAL(12,2) DEFAULT NULL,
  `EindDatum` DATE DEFAULT NULL,
  `SoortHonorarium` DECIMAL(12,2) DEFAULT NULL,
  `Tarief` DECIMAL(12,2) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BSccDiagnose` (
  `DiagnoseDatumTM` DATE DEFAULT NULL,
  `DiagnoseCode` VARCHAR(255) DEFAULT NULL,
  `SpecialismeCode` VARCHAR(255) DEFAULT NULL,
  `DiagnoseNummer` INT DEFAULT NULL,
  `DiagnoseOmschrijving` TEXT DEFAULT NULL,
  `DiagnoseActief` TINYINT(1) NOT NULL DEFAULT 0,
  `DiagnoseDatumVanaf` DATE DEFAULT NULL,
  `ICD10Verplicht` TINYINT(1) NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS `BSccDiagnoseCombinatieTabel` (
  `DiagnoseCombinatieNummer` INT NOT NULL,
  `SpecialismeCode` VARCHAR(255) DEFAULT NULL,
  `Diagnose_DBC1` VARCHAR(255) DEFAULT NULL,
  `Diagnose_DBC2` VARCHAR(255) DEFAULT NULL,
  `EindDatum` DATE DEFAULT NULL,
  `Indicatie` VARCHAR(255) DEFAULT NULL,
  `IngangsDatum` DATE DEFAULT NULL,
  `Mutatie` VARCHAR(255) DEFAULT NULL,
  PRIMARY KEY (`DiagnoseCombinatieNummer`)
);
CREATE TABLE IF NOT EXISTS `BSccDiagnoseCombinatieTabelInlees` (
  `DiagnoseCombinatieInleesNummer` INT DEFAULT NULL,
  `DiagnoseCombinatieInleesBestand` VARCHAR(255) DEFAULT NULL,
  `DiagnoseCombinatieInleesComputer` VARCHAR(255) DEFAULT NULL,
  `DiagnoseCombinatieInleesDatum` DATE DEFAULT NULL,
  `DiagnoseCombinatieInleesGebruiker` VARCHAR(255) DEFAULT NULL,
  `DiagnoseCombinatieInleesRegels` INT DEFAULT NULL,
  `DiagnoseCombinatieInleesRegelsNieuw` INT NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS `BSccDoorverwijzerTypes` (
  `VerwijzerCode` VARCHAR(255) DEFAULT NULL,
  `VerwijzerOmschrijving` TEXT DEFAULT NULL,
  `VerwijzerToelichting` TEXT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BSccEI308` (
  `VersieNummer` INT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BSccEindklasseTabel` (
  `SpecialismecodeAGB` VARCHAR(255) DEFAULT NULL,
  `DBCDeclaratieCodeverzekerdeZorg` VARCHAR(255) DEFAULT NULL,
  `DBCPrestatieCode` VARCHAR(255) DEFAULT NULL,
  `Lekenvertaling` VARCHAR(255) DEFAULT NULL,
  `ZorgtypeCode` VARCHAR(255) DEFAULT NULL,
  `DiagnoseCode` VARCHAR(255) DEFAULT NULL,
  `IndicatieMachtigingVereist` VARCHAR(255) DEFAULT NULL,
  `IngangsDatum` DATE DEFAULT NULL,
  `AfgeleideBehandeling` VARCHAR(255) DEFAULT NULL,
  `AfloopDatum` DATE DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BSccEmailTypes` (
  `EmailTypeActief` TINYINT(1) NOT NULL DEFAULT 0,
  `EmailTypeNaam` VARCHAR(255) DEFAULT NULL,
  `EmailTypeNummer` INT DEFAULT NULL,
  `EmailTypeOmschrijving` TEXT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BSccFormulierVelden` (
  `FormVeldFormulier` VARCHAR(255) DEFAULT NULL,
  `FormVeldTabel` VARCHAR(255) DEFAULT NULL,
  `FormKeyVeld` TINYINT(1) NOT NULL DEFAULT 0,
  `FormDatumVeld` TINYINT(1) NOT NULL DEFAULT 0,
  `FormVeldNaam` VARCHAR(255) DEFAULT NULL,
  `FormVeldTabelVeld` VARCHAR(255) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BSccFormulieren` (
  `Applicatie` VARCHAR(255) DEFAULT NULL,
  `Bevoegdheid` VARCHAR(255) DEFAULT NULL,
  `FormName` VARCHAR(255) DEFAULT NULL,
  `FormulierGebruikersNaam` VARCHAR(255) DEFAULT NULL,
  `FormulierToelichting` TEXT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BSccGebruikerBevoegdheden` (
  `BevoegdheidNummer` INT DEFAULT NULL,
  `GebruikersNaam` VARCHAR(255) DEFAULT NULL,
  `Datum` DATETIME DEFAULT NULL,
  `Gebruiker` VARCHAR(255) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BSccGebruikers` (
  `Gebruikersnaam` VARCHAR(255) NOT NULL,
  `AuthPatientDossier` INT NOT NULL DEFAULT 0,
  `LaasteMededeling` INT NOT NULL DEFAULT 0,
  `GebruikerOndertekenaar` VARCHAR(255) DEFAULT NULL,
  `PatientDossierFormulier` VARCHAR(255) DEFAULT NULL,
  `WijzigEersteHoofdletter` TINYINT(1) NOT NULL DEFAULT 0,
  `GebruikerInnerJoin` VARCHAR(255) DEFAULT NULL,
  `Actief` TINYINT(1) NOT NULL DEFAULT 0,
  `Vestiging` INT DEFAULT NULL,
  PRIMARY KEY (`Gebruikersnaam`)
);
CREATE TABLE IF NOT EXISTS `BSccHuisArtsen` (
  `HuisArtsNummer` INT NOT NULL,
  `HuisArtsRoepNaam` VARCHAR(255) DEFAULT NULL,
  `HuisArtsNaam` VARCHAR(255) DEFAULT NULL,
  `HuisArtsZorgmailID` INT DEFAULT NULL,
  `HuisArtsAdres` VARCHAR(255) DEFAULT NULL,
  `HuisArtsZorgmailAdres` VARCHAR(255) DEFAULT NULL,
  `HuisArtsHuisNummer` VARCHAR(255) DEFAULT NULL,
  `HuisArtsPostCode` VARCHAR(255) DEFAULT NULL,
  `HuisArtsPlaats` VARCHAR(255) DEFAULT NULL,
  `HuisArtsTelefoon` VARCHAR(255) DEFAULT NULL,
  `HuisArtsActief` TINYINT(1) NOT NULL DEFAULT 0,
  `HuisArtsAGB` VARCHAR(255) DEFAULT NULL,
  `HuisArtsEmail` VARCHAR(255) DEFAULT NULL,
  `HuisArtsLiszCode` VARCHAR(255) DEFAULT NULL,
  `HuisArtsTAV` VARCHAR(255) DEFAULT NULL,
  `HuisArtsTelefax` VARCHAR(255) DEFAULT NULL,
  `ZorgmailAdres` VARCHAR(255) DEFAULT NULL,
  PRIMARY KEY (`HuisArtsNummer`)
);
CREATE TABLE IF NOT EXISTS `BSccHuisArtsenMerge` (
  `SubHuisartsNummer` INT DEFAULT NULL,
  `HoofdHuisartsNummer` INT DEFAULT NULL,
  `MergeDatum` DATETIME DEFAULT NULL,
  `MergeComputer` VARCHAR(255) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BSccICD10Diagnose` (
  `ICD10Code` VARCHAR(255) DEFAULT NULL,
  `DBCDiagnose` VARCHAR(255) DEFAULT NULL,
  `ICD10Omschrijving` TEXT DEFAULT NULL,
  `ICD10Nummer` INT DEFAULT NULL,
  `ICD10Specialisme` VARCHAR(255) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BSccInkoopGroepen` (
  `InkoopGroepActief` TINYINT(1) NOT NULL DEFAULT 0,
  `InkoopGroepOmschrijving` TEXT DEFAULT NULL,
  `InkoopGroep` VARCHAR(255) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BSccLogboek` (
  `LogboekNummer` INT NOT NULL AUTO_INCREMENT,
  `PatientNummer` INT DEFAULT NULL,
  `ComputerInstellingNummer` INT DEFAULT NULL,
  `EmailType` VARCHAR(255) DEFAULT NULL,
  `AfsprDatum` DATE DEFAULT NULL,
  `Gebruiker` VARCHAR(255) DEFAULT NULL,
  `Actief` TINYINT(1) NOT NULL DEFAULT 0,
  `AfsprBehandeld` TINYINT(1) NOT NULL DEFAULT 0,
  `Omschrijving` VARCHAR(255) DEFAULT NULL,
  `OnderwerpOmmschrijving` VARCHAR(255) DEFAULT NULL,
  `Computer` VARCHAR(255) DEFAULT NULL,
  `Datum` DATETIME DEFAULT NULL,
  `sWaarde` VARCHAR(255) DEFAULT NULL,
  `LogboekDatum` DATE DEFAULT NULL,
  `LogboekGebruiker` VARCHAR(255) DEFAULT NULL,
  `LogboekFormulier` VARCHAR(255) DEFAULT NULL,
  `LogboekAantekening` TEXT DEFAULT NULL,
  `LogboekPatientNummer` INT DEFAULT NULL,
  `LogboekComputer` VARCHAR(255) DEFAULT NULL,
  `LogboekActie` VARCHAR(255) DEFAULT NULL,
  PRIMARY KEY (`LogboekNummer`)
);
CREATE TABLE IF NOT EXISTS `BSccMededelingen` (
  `MededelingNummer` INT NOT NULL AUTO_INCREMENT,
  `Mededeling` TEXT DEFAULT NULL,
  PRIMARY KEY (`MededelingNummer`)
);
CREATE TABLE IF NOT EXISTS `BSccNaamGebruik` (
  `NummerNaamGebruik` INT DEFAULT NULL,
  `OmschrijvingNaamGebruik` VARCHAR(255) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BSccPaymentServiceProviders` (
  `PSPNummer` INT NOT NULL AUTO_INCREMENT,
  `PSPActief` TINYINT(1) NOT NULL DEFAULT 1,
  `PSPNaam` VARCHAR(255) DEFAULT NULL,
  `PSPURL` VARCHAR(255) DEFAULT NULL,
  `PSPWebhook` VARCHAR(255) DEFAULT NULL,
  `PSPDatum` DATE DEFAULT NULL,
  `PSPComputer` VARCHAR(255) DEFAULT NULL,
  `PSPGebruiker` VARCHAR(255) DEFAULT NULL,
  `PSPTransactieKosten` DECIMAL(12,2) DEFAULT NULL,
  PRIMARY KEY (`PSPNummer`)
);
CREATE TABLE IF NOT EXISTS `BSccPositiesStandaard` (
  `PositieNummer` INT DEFAULT NULL,
  `PositieOmschrijving` TEXT DEFAULT NULL,
  `X` INT DEFAULT NULL,
  `Y` INT DEFAULT NULL,
  `BreedteMaximaal` INT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BSccQuestionTypes` (
  `QuestionType` INT NOT NULL,
  `QuestionTypeActive` TINYINT(1) NOT NULL DEFAULT 0,
  `QuestionTypeDescription` TEXT DEFAULT NULL,
  `QuestionTypeAnswers` TINYINT(1) NOT NULL DEFAULT 0,
  `QuestionTypeComputer` VARCHAR(255) DEFAULT NULL,
  `QuestionTypeDate` DATETIME DEFAULT NULL,
  `QuestionTypeUser` VARCHAR(255) DEFAULT NULL,
  `LogAantekening` TEXT DEFAULT NULL,
  PRIMARY KEY (`QuestionType`)
);
CREATE TABLE IF NOT EXISTS `BSccRapportDefinitie` (
  `RapportNummer` INT DEFAULT NULL,
  `KolomBreedte` INT DEFAULT NULL,
  `KolomRechts` TINYINT(1) NOT NULL DEFAULT 0,
  `KolomSpacing` INT DEFAULT NULL,
  `KolomTitel` VARCHAR(255) DEFAULT NULL,
  `RapportKop` VARCHAR(255) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BSccRapportVelden` (
  `RapportNummer` INT DEFAULT NULL,
  `RapportVeldVolgorde` INT DEFAULT NULL,
  `RapportVeldNummer` INT DEFAULT NULL,
  `TabelveldNaam` VARCHAR(255) DEFAULT NULL,
  `KolomTitel` VARCHAR(255) DEFAULT NULL,
  `KolomBreedte` INT DEFAULT NULL,
  `KolomRechts` TINYINT(1) NOT NULL DEFAULT 0,
  `RapportVeldFormat` VARCHAR(255) DEFAULT NULL,
  `VeldMeerdereRegels` TINYINT(1) NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS `BSccSpecialisme` (
  `SpecialismeCode` VARCHAR(255) DEFAULT NULL,
  `SpecialismeZorgVraagVerplicht` TINYINT(4) NOT NULL DEFAULT 0  -- read as "1" (Factuur309Class.Record04)
);
CREATE TABLE IF NOT EXISTS `BSccStdDgvColumns` (
  `Tabel` VARCHAR(255) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BSccTabelVelden` (
  `TabelNaam` VARCHAR(255) DEFAULT NULL,
  `ClientTabel` VARCHAR(255) DEFAULT NULL,
  `TabelVeldType` VARCHAR(255) DEFAULT NULL,
  `TabelVeldNaam` VARCHAR(255) DEFAULT NULL,
  `TabelVeldPrimary` TINYINT(1) NOT NULL DEFAULT 0,
  `SysteemTabelVolgnummer` INT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BSccVestigingen` (
  `VestigingNummer` INT NOT NULL,
  `ReminderCost` DECIMAL(12,2) DEFAULT NULL,
  `VestEmail` VARCHAR(255) DEFAULT NULL,
  `SMSMethode` INT NOT NULL DEFAULT 0,
  `BetalingsTermijn` VARCHAR(255) DEFAULT NULL,
  `SMSAfzender` VARCHAR(255) DEFAULT NULL,
  `MinimaleVersie` VARCHAR(255) DEFAULT NULL,
  `PostcodeKlantNummer` INT NOT NULL DEFAULT 0,
  `PostcodeWachtwoord` VARCHAR(255) DEFAULT NULL,
  `VestAdres` VARCHAR(255) DEFAULT NULL,
  `VestNAWOpFactuur` TINYINT(1) NOT NULL DEFAULT 0,
  `VestTelefoon` VARCHAR(255) DEFAULT NULL,
  `VestigingNaam` VARCHAR(255) DEFAULT NULL,
  `Domeinnaam` VARCHAR(255) DEFAULT NULL,
  `VestAfmeldenAfspraken` VARCHAR(255) DEFAULT NULL,
  `VestOpeningstijden` VARCHAR(255) DEFAULT NULL,
  `VestPlaats` VARCHAR(255) DEFAULT NULL,
  `VestPostcode` VARCHAR(255) DEFAULT NULL,
  `VestTelefax` VARCHAR(255) DEFAULT NULL,
  `VestigingZorgverlenerscode` VARCHAR(255) DEFAULT NULL,
  `EmailSMTPPassword` VARCHAR(255) DEFAULT NULL,
  `EmailSMTPPort` INT DEFAULT NULL,
  `EmailSMTPServer` VARCHAR(255) DEFAULT NULL,
  `EmailSMTPUser` VARCHAR(255) DEFAULT NULL,
  `PDFDOTFactuurTemplate` VARCHAR(255) DEFAULT NULL,
  `iDealPSP` INT DEFAULT NULL,
  `COVCertificaat` VARCHAR(255) DEFAULT NULL,
  `EmailCOV` VARCHAR(255) DEFAULT NULL,
  `DISGebruikersNaam` VARCHAR(255) DEFAULT NULL,
  `KvKNummer` VARCHAR(255) DEFAULT NULL,
  `KvKVestiging` VARCHAR(255) DEFAULT NULL,
  `ReviewVerzekerdeZorgGMail` INT NOT NULL DEFAULT 0,
  `ReviewNietVerzekerdeZorgGMail` INT NOT NULL DEFAULT 0,
  `VragenlijstURL` VARCHAR(255) DEFAULT NULL,
  `FTPServer` VARCHAR(255) DEFAULT NULL,
  `FTPUser` VARCHAR(255) DEFAULT NULL,
  `FTPPassword` VARCHAR(255) DEFAULT NULL,
  `SFTPServer` VARCHAR(255) DEFAULT NULL,
  `SFTPUser` VARCHAR(255) DEFAULT NULL,
  `SFTPPassword` VARCHAR(255) DEFAULT NULL,
  `HoofdVestiging` INT NOT NULL DEFAULT 0,
  PRIMARY KEY (`VestigingNummer`)
);
CREATE TABLE IF NOT EXISTS `BSccWebTekstenStandaard` (
  `Volgnummer` INT DEFAULT NULL,
  `HTMLTekst` TEXT DEFAULT NULL,
  `Omschrijving` VARCHAR(255) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BSccWebTextsLanguages` (
  `WebTextLanguageCode` VARCHAR(255) DEFAULT NULL,
  `WebTextLanguageField` VARCHAR(255) DEFAULT NULL,
  `WebTextLanguageName` VARCHAR(255) DEFAULT NULL,
  `WebTextLanguageDescription` TEXT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BSccZKVPakketNaam` (
  `PakketNaam` VARCHAR(255) DEFAULT NULL,
  `PakketCode` VARCHAR(255) DEFAULT NULL,
  `LabelNaam` VARCHAR(255) DEFAULT NULL,
  `Uzovi` VARCHAR(255) DEFAULT NULL,
  `ZKV` INT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BSccZKVUzovi` (
  `ZKVNummer` INT DEFAULT NULL,
  `ZKVUzoviDatumVanaf` DATE DEFAULT NULL,
  `ZKVUzoviDatumEinde` DATE DEFAULT NULL,
  `ZKVUzovi` VARCHAR(255) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BSccZiektekostenVerzekeraars` (
  `ZKVNummer` INT NOT NULL,
  `ZKVUzovi` VARCHAR(255) DEFAULT NULL,
  `ZKVRubriek618` TINYINT(1) NOT NULL DEFAULT 0,
  `ZKVRoepnaam` VARCHAR(255) DEFAULT NULL,
  `ZKVEI` TINYINT(1) NOT NULL DEFAULT 0,
  `ZKVDatumVanaf` DATE DEFAULT NULL,
  `ZKVDatumEinde` DATE DEFAULT NULL,
  `ZKVActief` TINYINT(1) NOT NULL DEFAULT 0,
  `ZKVAdres` VARCHAR(255) DEFAULT NULL,
  `ZKVNaam` VARCHAR(255) DEFAULT NULL,
  `ZKVPlaatsnaam` VARCHAR(255) DEFAULT NULL,
  `ZKVPostcode` VARCHAR(255) DEFAULT NULL,
  `ZKVOpvolgend` VARCHAR(255) DEFAULT NULL,
  `ZKVWiskundig` TINYINT(1) NOT NULL DEFAULT 0,
  PRIMARY KEY (`ZKVNummer`)
);
CREATE TABLE IF NOT EXISTS `BSccZorgactiviteiten` (
  `zorgactiviteit_consumenten_omschrijving` TEXT DEFAULT NULL,
  `Zorgactiviteit_code` VARCHAR(255) DEFAULT NULL,
  `ZorgActiviteit_Omschrijving` TEXT DEFAULT NULL,
  `IngangsDatum` DATE DEFAULT NULL,
  `EindDatum` DATE DEFAULT NULL,
  `ZorgactiviteitNummer` INT DEFAULT NULL,
  `Spmenr_1` VARCHAR(255) DEFAULT NULL,
  `Spmenr_03` VARCHAR(255) DEFAULT NULL,
  `Spmenr_10` VARCHAR(255) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BSccZorgactiviteiten2015` (
  `Zorgactiviteit_Code` VARCHAR(255) DEFAULT NULL,
  `Zorgactiviteit_Omschrijving` TEXT DEFAULT NULL,
  `IngangsDatum` DATE DEFAULT NULL,
  `EindDatum` DATE DEFAULT NULL,
  `ZorgactiviteitNummer` INT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BSccZorgmailAdresboek` (
  `Deleted` TINYINT(1) NOT NULL DEFAULT 0,
  `DisplayName` VARCHAR(255) DEFAULT NULL,
  `ID` INT DEFAULT NULL,
  `Locality` VARCHAR(255) DEFAULT NULL,
  `MailAddress` VARCHAR(255) DEFAULT NULL,
  `HouseNumber` VARCHAR(255) DEFAULT NULL,
  `PostalCode` VARCHAR(255) DEFAULT NULL,
  `Street` VARCHAR(255) DEFAULT NULL,
  `TelephoneNumber` VARCHAR(255) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BSccZorgproducten` (
  `Zorgproductcode` VARCHAR(255) DEFAULT NULL,
  `ZorgproductConsumentenomschrijving` TEXT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BSccZorgtypes` (
  `SpecialismeCode` VARCHAR(255) DEFAULT NULL,
  `ZorgtypeDatumVan` DATE DEFAULT NULL,
  `ZorgtypeDatumTot` DATE DEFAULT NULL,
  `ZorgtypeCode` VARCHAR(255) DEFAULT NULL,
  `ZorgtypeOmschrijving` TEXT DEFAULT NULL,
  `ZorgtypeActief` TINYINT(1) NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS `BSccZorgvraagCode` (
  `SpecialismeCode` VARCHAR(255) DEFAULT NULL,
  `ZorgvraagCode` VARCHAR(255) DEFAULT NULL,
  `ZorgvraagCodeNummer` VARCHAR(255) DEFAULT NULL,
  `ZorgvraagOmschrijving` TEXT DEFAULT NULL
);

-- Vestiging 1 tables (BS01*)
CREATE TABLE IF NOT EXISTS `BS01001PatientZKV` (
  `ZKVNummer` INT DEFAULT NULL,
  `PatZKVInschrijfnummer` VARCHAR(255) DEFAULT NULL,
  `PatientNummer` INT DEFAULT NULL,
  `PatZKVDatumIngang` DATE DEFAULT NULL,
  `PatZKVDatumEinde` DATE DEFAULT NULL,
  `PatZKVNummer` INT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01AVGCategorieen` (
  `AVGCategorieID` INT DEFAULT NULL,
  `AVGCategorieCode` VARCHAR(255) DEFAULT NULL,
  `AVGCategorieNaam` VARCHAR(255) DEFAULT NULL,
  `AVGCategorieActief` TINYINT(1) NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS `BS01Administraties` (
  `AdministratieCode` VARCHAR(255) DEFAULT NULL,
  `AdministratieCurrent` VARCHAR(255) DEFAULT NULL,
  `AdministratieDagboekOntvangsten` VARCHAR(255) DEFAULT NULL,
  `AdministratieJaar` VARCHAR(255) DEFAULT NULL,
  `AdministratieNaam` VARCHAR(255) DEFAULT NULL,
  `AdministratieVerzekerdeZorg` VARCHAR(255) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01Afbeeldingen` (
  `PatientNummer` INT DEFAULT NULL,
  `AfbeeldingDatum` DATE DEFAULT NULL,
  `AfbeeldingNummer` INT DEFAULT NULL
);
-- flags read back as "1"/"0" text, so not TINYINT(1) (which reads as a boolean)
CREATE TABLE IF NOT EXISTS `BS01AfdrukFonts` (
  `FontOmschrijving` TEXT DEFAULT NULL,
  `FontBold` TINYINT(4) NOT NULL DEFAULT 0,
  `FontItalic` TINYINT(4) NOT NULL DEFAULT 0,
  `FontName` VARCHAR(255) DEFAULT NULL,
  `FontSize` DECIMAL(12,2) DEFAULT NULL,
  `FontStrikeout` TINYINT(4) NOT NULL DEFAULT 0,
  `FontUnderline` TINYINT(4) NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS `BS01AfspraakAfgezegdStatussen` (
  `StatusID` INT NOT NULL,
  `StatusOmschrijving` VARCHAR(255) DEFAULT NULL,
  `StatusDefault` TINYINT(1) NOT NULL DEFAULT 0,
  `StatusActief` TINYINT(1) NOT NULL DEFAULT 1,
  PRIMARY KEY (`StatusID`)
);
CREATE TABLE IF NOT EXISTS `BS01AfspraakBeschikbaar` (
  `AfspraakBLocatie` INT DEFAULT NULL,
  `AfspraakBDatum` DATE DEFAULT NULL,
  `SpecialismeNummer` INT DEFAULT NULL,
  `AfspraakBNummer` INT DEFAULT NULL,
  `AfspraakBTijdVan` TIME DEFAULT NULL,
  `AfspraakBTijdTot` TIME DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01Afspraken` (
  `SchoonheidsSalonNummer` INT DEFAULT NULL,
  `AfspraakNummer` INT NOT NULL,
  `PatientNummer` INT DEFAULT NULL,
  `AfsprDatum` DATE DEFAULT NULL,
  `AfsprTijd` TIME DEFAULT NULL,
  `AfsprBevestigd` TINYINT(1) NOT NULL DEFAULT 0,
  `AfsprBehandeld` TINYINT(1) NOT NULL DEFAULT 0,
  `AfsprSpecialisme` VARCHAR(255) DEFAULT NULL,
  `AfsprGeannuleerd` INT NOT NULL DEFAULT 0,
  `ArtsNummer` INT DEFAULT NULL,
  `AfsprLocatie` INT DEFAULT NULL,
  `AfsprDuur` INT DEFAULT NULL,
  `BelAfspraak` TINYINT(1) NOT NULL DEFAULT 0,
  `AfsprGeannuleerdGebruiker` VARCHAR(255) DEFAULT NULL,
  `ArtsVoorkeur` VARCHAR(255) DEFAULT NULL,
  `AfsprGeannuleerdReden` VARCHAR(255) DEFAULT NULL,
  `AfsprOpmerking` TEXT DEFAULT NULL,
  `AfsprGeannuleerdDatum` DATE DEFAULT NULL,
  `AfsprNieuw` TINYINT(1) NOT NULL DEFAULT 0,
  `AfsprAfgezegdStatus` INT NOT NULL DEFAULT 0,
  `AfsprNoShow` TINYINT(1) NOT NULL DEFAULT 0,
  `AfsprWachtkamer` TINYINT(1) NOT NULL DEFAULT 0,
  `AfsprFacility` VARCHAR(255) DEFAULT NULL,
  `AfsprBevestigdDatum` DATE DEFAULT NULL,
  `AfsprDatumInvoer` DATETIME DEFAULT NULL,
  `AfsprOpmerkingBevestigd` TINYINT(1) NOT NULL DEFAULT 0,
  `AfspraakBDatum` DATE DEFAULT NULL,
  PRIMARY KEY (`AfspraakNummer`)
);
CREATE TABLE IF NOT EXISTS `BS01AnamneseStam` (
  `AnamneseNaam` VARCHAR(255) DEFAULT NULL,
  `AnamneseNummer` INT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01Application` (
  `ApplicationText` VARCHAR(255) DEFAULT NULL,
  `ApplicationNumber` INT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01ArtikelGroep` (
  `ArtikelGroepActief` TINYINT(1) NOT NULL DEFAULT 0,
  `ArtikelGroep` VARCHAR(255) DEFAULT NULL,
  `ArtikelGroepVolgnummer` INT DEFAULT NULL,
  `ArtikelGroepKliniekNummer` VARCHAR(255) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01ArtikelGroepCategorie` (
  `OmzetCategorieActief` TINYINT(1) NOT NULL DEFAULT 0,
  `OmzetCategorieNaam` VARCHAR(255) DEFAULT NULL,
  `OmzetCategorieNummer` INT DEFAULT NULL,
  `OmzetCategorieOmschrijving` TEXT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01Artikelen` (
  `ArtikelNonActief` TINYINT(1) NOT NULL DEFAULT 0,
  `ArtikelGroep` VARCHAR(255) DEFAULT NULL,
  `ArtikelVolgNummer` INT DEFAULT NULL,
  `ArtikelGroepVolgnummer` INT DEFAULT NULL,
  `BTWCodeNummer` VARCHAR(255) DEFAULT NULL,
  `ArtikelKostprijs` DECIMAL(12,2) DEFAULT NULL,
  `ArtikelNummer` INT DEFAULT NULL,
  `ArtikelOmschrijving` TEXT DEFAULT NULL,
  `ArtikelPrijs` DECIMAL(12,2) DEFAULT NULL,
  `ArtsArtikel` TINYINT(1) NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS `BS01ArtsBeschikbaar` (
  `ArtsBNummer` INT NOT NULL,
  `ArtsNummer` INT DEFAULT NULL,
  `ArtsBDatum` DATE DEFAULT NULL,
  `TijdGeblokkeerd` TINYINT(1) NOT NULL DEFAULT 0,
  `ToonWeb` TINYINT(1) NOT NULL DEFAULT 0,
  `MaxTijdBeschikbaar` INT DEFAULT NULL,
  `ArtsBTijdVan` TIME DEFAULT NULL,
  `ArtsBIGNummer` VARCHAR(255) DEFAULT NULL,
  `ArtsBTijdTot` TIME DEFAULT NULL,
  `SpecialismeCode` VARCHAR(255) DEFAULT NULL,
  `LocatieNummer` INT NOT NULL DEFAULT 0,
  PRIMARY KEY (`ArtsBNummer`)
);
CREATE TABLE IF NOT EXISTS `BS01ArtsBeschikbaarBlokken` (
  `ArtsBlokDatum` DATE DEFAULT NULL,
  `ArtsBlokArtsNummer` INT DEFAULT NULL,
  `ArtsBlokArtsDatum` DATE DEFAULT NULL,
  `ArtsBlokUpdated` TINYINT(1) NOT NULL DEFAULT 0,
  `ArtsBlokTijdVan` TIME DEFAULT NULL,
  `ArtsBlokTijdTot` TIME DEFAULT NULL,
  `ArtsBlokMinuten` INT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01ArtsBeschikbaarDefault` (
  `ArtsNummer` INT DEFAULT NULL,
  `ArtsBDnummer` INT DEFAULT NULL,
  `ArtsBDDOW` INT DEFAULT NULL,
  `ArtsBDLocatie` INT DEFAULT NULL,
  `ArtsBDTijdVanaf` TIME DEFAULT NULL,
  `ArtsBDTijdEinde` TIME DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01ArtsSpecialismen` (
  `ArtsNummer` INT DEFAULT NULL,
  `SpecialismeCode` VARCHAR(255) DEFAULT NULL,
  `ArtsSpecialismeActief` TINYINT(1) NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS `BS01Artsen` (
  `ArtsNummer` INT NOT NULL,
  `ArtsActief` TINYINT(1) NOT NULL DEFAULT 0,
  `ArtsRoepnaam` VARCHAR(255) DEFAULT NULL,
  `ArtsNaam` VARCHAR(255) DEFAULT NULL,
  `ArtsOndertekenaarRecept` VARCHAR(255) DEFAULT NULL,
  `BehandelaarNaam` VARCHAR(255) DEFAULT NULL,
  `ArtsBIGNummer` VARCHAR(255) DEFAULT NULL,
  `ArtsIsArts` TINYINT(1) NOT NULL DEFAULT 0,
  `ArtsVolgorde` INT DEFAULT NULL,
  PRIMARY KEY (`ArtsNummer`)
);
CREATE TABLE IF NOT EXISTS `BS01BTWCode` (
  `BTWCode` VARCHAR(255) DEFAULT NULL,
  `BTWCodeNummer` VARCHAR(255) DEFAULT NULL,
  `BTWPercentage` DECIMAL(12,2) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01Behandelingen` (
  `BehandelingNummer` INT NOT NULL,
  `PatientNummer` INT DEFAULT NULL,
  `BehandelingDatum` DATE DEFAULT NULL,
  `ZorgactiviteitNummer` INT DEFAULT NULL,
  `ZorgTraject` VARCHAR(255) DEFAULT NULL,
  `Afdrukken` TINYINT(1) NOT NULL DEFAULT 0,
  `DBCNummer` INT DEFAULT NULL,
  `ZorgactiviteitCode` VARCHAR(255) DEFAULT NULL,
  `SpecialismeCode` VARCHAR(255) DEFAULT NULL,
  `BehandelingDISAanleverNummer` INT DEFAULT 0,
  `GrouperReferentieNummer` VARCHAR(255) DEFAULT NULL,
  `BehandelingOpmerking` TEXT DEFAULT NULL,
  `GrouperSubTraject` INT DEFAULT NULL,
  `VerzekerdeZorg` TINYINT(1) NOT NULL DEFAULT 1,
  `ArtsNummer` INT DEFAULT NULL,
  PRIMARY KEY (`BehandelingNummer`)
);
CREATE TABLE IF NOT EXISTS `BS01Betalingswijzen` (
  `BetalingswijzeOmschrijving` VARCHAR(255) DEFAULT NULL,
  `BetalingswijzeNummer` INT DEFAULT NULL,
  `BetalingswijzeCode` VARCHAR(255) DEFAULT NULL,
  `BetalingswijzeActief` TINYINT(1) NOT NULL DEFAULT 0,
  `BetalingswijzeOmschrijvingVerplicht` TINYINT(1) NOT NULL DEFAULT 0,
  `BetalingswijzeIdeal` TINYINT(1) NOT NULL DEFAULT 0,
  `BetalingswijzeDefault` TINYINT(1) NOT NULL DEFAULT 0,
  `BetalingswijzeGrootboek` VARCHAR(255) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01Buitenlanden` (
  `LandToelichting` TEXT DEFAULT NULL,
  `LandBuitenland` VARCHAR(255) DEFAULT NULL,
  `LandActief` TINYINT(1) NOT NULL DEFAULT 0,
  `LandCode` VARCHAR(255) DEFAULT NULL,
  `LandOmschrijving` TEXT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01CRMBehandelCategorie` (
  `BehandelCategorieActief` TINYINT(1) NOT NULL DEFAULT 0,
  `BehandelCategorieCode` VARCHAR(255) DEFAULT NULL,
  `BehandelCategorieNummer` INT DEFAULT NULL,
  `BehandelCategorieOmschrijving` TEXT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01CRMCampaigns` (
  `CampaignDescription` TEXT DEFAULT NULL,
  `CampaignNumber` INT DEFAULT NULL,
  `CampaignActive` TINYINT(1) NOT NULL DEFAULT 0,
  `CampaignIntake` TINYINT(1) NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS `BS01CRMContactTypes` (
  `ContactTypeDescription` TEXT DEFAULT NULL,
  `ContactType` VARCHAR(255) DEFAULT NULL,
  `ContactTypeDefault` TINYINT(1) NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS `BS01CRMCustomers` (
  `CustomerNumber` INT DEFAULT NULL,
  `CustomerEmail` VARCHAR(255) DEFAULT NULL,
  `CustomerBeterSys` VARCHAR(255) DEFAULT NULL,
  `CustomerBirthDate` DATETIME DEFAULT NULL,
  `CustomerHuisnummer` VARCHAR(255) DEFAULT NULL,
  `CustomerHuisnummerToevoeging` VARCHAR(255) DEFAULT NULL,
  `CustomerInitials` VARCHAR(255) DEFAULT NULL,
  `CustomerLastName` VARCHAR(255) DEFAULT NULL,
  `CustomerPlaats` VARCHAR(255) DEFAULT NULL,
  `CustomerPostCode` VARCHAR(255) DEFAULT NULL,
  `CustomerSex` VARCHAR(255) DEFAULT NULL,
  `CustomerStraat` VARCHAR(255) DEFAULT NULL,
  `CustomerVoorvoegsel` VARCHAR(255) DEFAULT NULL,
  `TestCustomer` VARCHAR(255) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01CRMDefaultNotes` (
  `CRMDefaultNotesNumber` INT DEFAULT NULL,
  `CRMDefaultNotesCode` VARCHAR(255) DEFAULT NULL,
  `CRMDefaultNotesContent` TEXT DEFAULT NULL,
  `CRMDefaultNotesActive` TINYINT(1) NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS `BS01CRMIntakeStatussen` (
  `CRMIntakeStatusOmschrijving` TEXT DEFAULT NULL,
  `CRMDoorverwijzen` VARCHAR(255) DEFAULT NULL,
  `CRMIntakeDatumVervolgVerplicht` DATE DEFAULT NULL,
  `CRMIntakeStatusAantekening` TEXT DEFAULT NULL,
  `CRMIntakeStatusActief` TINYINT(1) NOT NULL DEFAULT 0,
  `CRMIntakeStatusAfgerond` TINYINT(1) NOT NULL DEFAULT 0,
  `CRMIntakeStatusNummer` INT DEFAULT NULL,
  `CRMIntakeStatusPercentage` DECIMAL(12,2) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01CRMResultTypes` (
  `ResultTypeDescription` TEXT DEFAULT NULL,
  `ResultTypeActief` TINYINT(1) NOT NULL DEFAULT 0,
  `ResultTypeOrder` INT DEFAULT NULL,
  `ResultCloseTraject` TINYINT(1) NOT NULL DEFAULT 0,
  `ResultLocationRequired` TINYINT(1) NOT NULL DEFAULT 0,
  `ResultTypeEmail` VARCHAR(255) DEFAULT NULL,
  `ResultTypeNumber` INT DEFAULT NULL,
  `ResultTypeSuccess` TINYINT(1) NOT NULL DEFAULT 0,
  `ResultTypeTerugbellen` VARCHAR(255) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01CRMTelefoonTypes` (
  `TelefoonTypeCode` VARCHAR(255) DEFAULT NULL,
  `TelefoonTypeDefault` TINYINT(1) NOT NULL DEFAULT 0,
  `TelefoonTypeNummer` VARCHAR(255) DEFAULT NULL,
  `TelefoonTypeOmschrijving` TEXT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01CRMTraject` (
  `RelatieNummer` INT DEFAULT NULL,
  `CRMTrajectSoort` VARCHAR(255) DEFAULT NULL,
  `TrajectStartDatum` DATE DEFAULT NULL,
  `CRMTraject` VARCHAR(255) DEFAULT NULL,
  `CRMTrajectResult` VARCHAR(255) DEFAULT NULL,
  `TrajectGebruikerEigenaar` VARCHAR(255) DEFAULT NULL,
  `TrajectAantekening` TEXT DEFAULT NULL,
  `Omschrijving` TEXT DEFAULT NULL,
  `CRMTrajectLopend` TINYINT(1) NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS `BS01CRMTrajectSoort` (
  `CRMTrajectActief` TINYINT(1) NOT NULL DEFAULT 0,
  `TrajectOmschrijving` TEXT DEFAULT NULL,
  `TrajectSoortCode` VARCHAR(255) DEFAULT NULL,
  `CRMTrajectSoort` VARCHAR(255) DEFAULT NULL,
  `CRMKliniek` VARCHAR(255) DEFAULT NULL,
  `CRMTrajectStatus` VARCHAR(255) DEFAULT NULL,
  `TrajectOpbrengst` DECIMAL(12,2) DEFAULT NULL,
  `SpecialismeCode` VARCHAR(255) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01CRMTrajectStatus` (
  `StatusSorteerCode` VARCHAR(255) DEFAULT NULL,
  `CRMTrajectStatus` VARCHAR(255) DEFAULT NULL,
  `StatusOmschrijving` TEXT DEFAULT NULL,
  `SpecialismeCode` VARCHAR(255) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01CRMUserGroups` (
  `UserGroupName` VARCHAR(255) DEFAULT NULL,
  `UserGroupNumber` INT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01ComputerInstellingen` (
  `ComputerInstellingNummer` INT NOT NULL AUTO_INCREMENT,
  `Omschrijving` VARCHAR(255) DEFAULT NULL,
  `Gebruiker` VARCHAR(255) DEFAULT NULL,
  `Computer` VARCHAR(255) DEFAULT NULL,
  `Datum` DATETIME DEFAULT NULL,
  `sWaarde` VARCHAR(255) DEFAULT NULL,
  `nWaarde` INT DEFAULT NULL,
  `sWaardeEncrypted` VARCHAR(255) DEFAULT NULL,
  PRIMARY KEY (`ComputerInstellingNummer`)
);
CREATE TABLE IF NOT EXISTS `BS01Dagen` (
  `DagenVolgnummer` INT NOT NULL,
  `Datum` DATE DEFAULT NULL,
  `SpecialismeCode` VARCHAR(255) DEFAULT NULL,
  `Status` INT NOT NULL DEFAULT 0,
  PRIMARY KEY (`DagenVolgnummer`)
);
CREATE TABLE IF NOT EXISTS `BS01DisAanleverProblemen` (
  `DisAanleverNummer` INT DEFAULT NULL,
  `AanleverMaand` INT DEFAULT NULL,
  `Datum` DATE DEFAULT NULL,
  `PatientNummer` INT DEFAULT NULL,
  `PatientNaam` VARCHAR(255) DEFAULT NULL,
  `ProbleemOmschrijving` TEXT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01DisAanlevering` (
  `DISAanlevernummer` INT DEFAULT NULL,
  `Jaar` INT DEFAULT NULL,
  `Maand` INT DEFAULT NULL,
  `DatumAanlevering` DATETIME DEFAULT NULL,
  `AantalPatient` INT DEFAULT NULL,
  `AantalZorgTraject` INT DEFAULT NULL,
  `AantalSubTraject` INT DEFAULT NULL,
  `AantalHonorarium` DECIMAL(12,2) DEFAULT NULL,
  `AantalZorgprofiel` INT DEFAULT NULL,
  `AantalOverigeverrichting` INT DEFAULT NULL,
  `VersieSoftware` VARCHAR(255) DEFAULT NULL,
  `VersieGA` VARCHAR(255) DEFAULT NULL,
  `AantalDeclaratieDataset` INT DEFAULT NULL,
  `AantalNevendiagnose` INT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01Documenten` (
  `PatientNummer` INT DEFAULT NULL,
  `NonActief` TINYINT(1) NOT NULL DEFAULT 0,
  `Word` VARCHAR(255) DEFAULT NULL,
  `DocumentNummer` INT DEFAULT NULL,
  `DocBetreft` VARCHAR(255) DEFAULT NULL,
  `DocDatum` DATE DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01DocumentenTypes` (
  `DoctypeCode` VARCHAR(255) DEFAULT NULL,
  `DocOmschrijving` TEXT DEFAULT NULL,
  `DoctypeNummer` INT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01EMailOnderwerpen` (
  `Actief` TINYINT(1) NOT NULL DEFAULT 0,
  `OnderwerpOmmschrijving` VARCHAR(255) DEFAULT NULL,
  `OnderwerpNummer` INT DEFAULT NULL,
  `AfspraakHerinnering` VARCHAR(255) DEFAULT NULL,
  `EmailType` VARCHAR(255) DEFAULT NULL,
  `IsHTML` TINYINT(1) NOT NULL DEFAULT 0,
  `Onderwerp` VARCHAR(255) DEFAULT NULL,
  `SorteerVolgorde` INT DEFAULT NULL,
  `HTMLTekst` TEXT DEFAULT NULL,
  `EmailTemplateNummer` INT NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS `BS01EmailTemplates` (
  `EmailTemplateCode` VARCHAR(255) DEFAULT NULL,
  `EmailTemplateActief` TINYINT(1) NOT NULL DEFAULT 0,
  `EmailTemplateNaam` VARCHAR(255) DEFAULT NULL,
  `EmailTemplateNummer` INT DEFAULT NULL,
  `EmailTemplateInhoud` TEXT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01ExportExcelCategorie` (
  `ExportExcelCategorieCode` VARCHAR(255) DEFAULT NULL,
  `ExportExcelCategorie` VARCHAR(255) DEFAULT NULL,
  `ExportExcelCategorieOmschrijving` TEXT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01ExtraInhoud` (
  `ExtraNummer` INT DEFAULT NULL,
  `ExtraKeyVeld` VARCHAR(255) DEFAULT NULL,
  `ExtraInhoud` TEXT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01ExtraVelden` (
  `ExtraNaam` VARCHAR(255) DEFAULT NULL,
  `ExtraNummer` INT DEFAULT NULL,
  `ExtraTabel` VARCHAR(255) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01FacturenFoutmeldingen` (
  `PatientNummer` INT DEFAULT NULL,
  `DBCNummer` INT DEFAULT NULL,
  `Foutmelding` TEXT DEFAULT NULL,
  `Productie` VARCHAR(255) DEFAULT NULL,
  `Runnummer` INT DEFAULT NULL,
  `FoutmeldingNummer` INT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01FactuurBetalingen` (
  `BetalingsBedragIncl` DECIMAL(12,2) DEFAULT NULL,
  `BetalingOmschrijving` VARCHAR(255) DEFAULT NULL,
  `FactuurBetalingVolgnummer` INT DEFAULT NULL,
  `BetalingBoeken` TINYINT(1) NOT NULL DEFAULT 0,
  `BetalingGeboekt` TINYINT(1) NOT NULL DEFAULT 0,
  `FactuurVolgnummer` INT DEFAULT NULL,
  `BetalingswijzeNummer` INT DEFAULT NULL,
  `BetalingDatum` DATE DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01FactuurZorgSubTrajecten` (
  `FactuurZorgSubTrajectNummer` INT DEFAULT NULL,
  `FactuurNummer` VARCHAR(255) DEFAULT NULL,
  `ZorgSubTrajectNummer` INT DEFAULT NULL,
  `Gebruiker` VARCHAR(255) DEFAULT NULL,
  `Computer` VARCHAR(255) DEFAULT NULL,
  `Datum` DATETIME DEFAULT NULL,
  `LogAantekening` TEXT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01Foutmeldingen` (
  `Foutmeldingnummer` INT NOT NULL AUTO_INCREMENT,
  `Datum` DATETIME DEFAULT NULL,
  `Module` VARCHAR(255) DEFAULT NULL,
  `Message` TEXT DEFAULT NULL,
  `Gebruiker` VARCHAR(255) DEFAULT NULL,
  PRIMARY KEY (`Foutmeldingnummer`)
);
CREATE TABLE IF NOT EXISTS `BS01Injectables` (
  `InjectableNonActive` TINYINT(1) NOT NULL DEFAULT 0,
  `InjectableName` VARCHAR(255) DEFAULT NULL,
  `InjectableDescription` TEXT DEFAULT NULL,
  `InjectableNumber` INT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01InteractieVerslagTypes` (
  `InteractieVerslagTypeCode` TEXT DEFAULT NULL,
  `InteractieVerslagType` TEXT DEFAULT NULL,
  `InteractieVerslagTypeNaam` TEXT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01KasTellingGrootboek` (
  `KasTellingGrootboekID` INT DEFAULT NULL,
  `KasTellingGrootboekCode` VARCHAR(255) DEFAULT NULL,
  `KasTellingGrootboekOmschrijving` TEXT DEFAULT NULL,
  `KasTellingGrootboekActief` TINYINT(1) NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS `BS01Klinieken` (
  `KliniekOmschrijving` TEXT DEFAULT NULL,
  `KliniekActief` TINYINT(1) NOT NULL DEFAULT 0,
  `KliniekCode` VARCHAR(255) DEFAULT NULL,
  `KliniekDefaultFactuur` VARCHAR(255) DEFAULT NULL,
  `KliniekNummer` INT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01Ledger` (
  `LedgerNummer` INT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01Locaties` (
  `LocatieNummer` INT NOT NULL,
  `LocatieActief` TINYINT(1) NOT NULL DEFAULT 0,
  `LocatieCode` VARCHAR(255) DEFAULT NULL,
  `LocatieOmschrijving` VARCHAR(255) DEFAULT NULL,
  `LocatieDefault` TINYINT(1) NOT NULL DEFAULT 0,
  `LocatieNaam` VARCHAR(255) DEFAULT NULL,
  `Locatie` INT DEFAULT NULL,
  PRIMARY KEY (`LocatieNummer`)
);
CREATE TABLE IF NOT EXISTS `BS01Markering` (
  `MarkeringID` INT DEFAULT NULL,
  `MarkeringCode` VARCHAR(255) DEFAULT NULL,
  `MarkeringOmschrijving` TEXT DEFAULT NULL,
  `MarkeringActief` TINYINT(1) NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS `BS01Medicine` (
  `MedicineName` VARCHAR(255) DEFAULT NULL,
  `MedicineNumber` INT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01Ondernemingen` (
  `Onderneming` VARCHAR(255) DEFAULT NULL,
  `Omschrijving` VARCHAR(255) DEFAULT NULL,
  `OndernemingGebruiker` VARCHAR(255) DEFAULT NULL,
  `OndernemingDatum` DATE DEFAULT NULL,
  `OndernemingComputer` VARCHAR(255) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01Ondertekenaars` (
  `OndertekenaarActief` TINYINT(1) NOT NULL DEFAULT 0,
  `Roepnaam` VARCHAR(255) DEFAULT NULL,
  `OndertekenaarNummer` INT DEFAULT NULL,
  `OndertekenaarFunctie` VARCHAR(255) DEFAULT NULL,
  `OndertekenaarNaam` VARCHAR(255) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01PassantenTarieven` (
  `BedragKosten` DECIMAL(12,2) DEFAULT NULL,
  `BedragHonorarium` DECIMAL(12,2) DEFAULT NULL,
  `DeclaratieCode` VARCHAR(255) DEFAULT NULL,
  `DatumVanaf` DATE DEFAULT NULL,
  `DatumEinde` DATE DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01Patient` (
  `PatientNummer` INT NOT NULL,
  `pHuisNummer` INT NOT NULL DEFAULT 0,
  `PatientGeboorteDatum` DATE DEFAULT NULL,
  `PatientMaatschappelijkeNaam` VARCHAR(255) DEFAULT NULL,
  `PatientGegevensCompleet` INT NOT NULL DEFAULT 0,
  `PatientEnquetes` TINYINT(1) NOT NULL DEFAULT 1,
  `PatientReviewVerzoekVZGmail` DATE DEFAULT NULL,
  `PatientReviewVerzoekNVZGmail` DATE DEFAULT NULL,
  `PatientReviewVerzoekVZNotGmail` DATE DEFAULT NULL,
  `PatientReviewVerzoekNVZNotGmail` DATE DEFAULT NULL,
  `ReviewVerzoekVZGmail` TINYINT(1) NOT NULL DEFAULT 0,
  `PatientEmail` VARCHAR(255) DEFAULT NULL,
  `PAdrNummer` INT NOT NULL DEFAULT 0,
  `PApotNummer` INT NOT NULL DEFAULT 0,
  `EmailIncorrect` TINYINT(1) NOT NULL DEFAULT 0,
  `TestPatient` TINYINT(4) NOT NULL DEFAULT 0,
  `PatientNaam` VARCHAR(255) DEFAULT NULL,
  `PatientKoppelNummer` INT DEFAULT NULL,
  `COVPeildatum` DATE DEFAULT NULL,
  `PatZKVDatumControle` DATE DEFAULT NULL,
  `PatZKVNummer` INT NOT NULL DEFAULT 0,
  `PatientCodeNaamGebruik` INT NOT NULL DEFAULT 1,
  `PatientSofi` VARCHAR(255) DEFAULT NULL,
  `PatientApotheekPlaatsText` VARCHAR(255) DEFAULT NULL,
  `PatientApotheekText` VARCHAR(255) DEFAULT NULL,
  `PatientHuisartsPlaatsText` VARCHAR(255) DEFAULT NULL,
  `PatientHuisartsText` VARCHAR(255) DEFAULT NULL,
  `BetaaltContant` TINYINT(1) NOT NULL DEFAULT 0,
  `ContactAccounts` TINYINT(1) NOT NULL DEFAULT 0,
  `PatientAchternaam` VARCHAR(255) DEFAULT NULL,
  `PatientAdresOnjuist` TINYINT(1) NOT NULL DEFAULT 0,
  `PatientEchtgenoot` VARCHAR(255) DEFAULT NULL,
  `PatientEchtgenootVoorvoegsel` VARCHAR(255) DEFAULT NULL,
  `PatientGeenEmailAdres` TINYINT(1) NOT NULL DEFAULT 0,
  `PatientOpmerking` TEXT DEFAULT NULL,
  `PatientVoorletters` VARCHAR(255) DEFAULT NULL,
  `PatientVoorvoegsel` VARCHAR(255) DEFAULT NULL,
  `ZwarteLijst` TINYINT(1) NOT NULL DEFAULT 0,
  `InvoiceName` VARCHAR(255) DEFAULT NULL,
  `PatientApotheek` VARCHAR(255) DEFAULT NULL,
  `PatientVoornaam` VARCHAR(255) DEFAULT NULL,
  `PatientDBCFactuurVolgnummerVorig` INT DEFAULT NULL,
  `PatientGeslacht` VARCHAR(255) DEFAULT NULL,
  PRIMARY KEY (`PatientNummer`)
);
CREATE TABLE IF NOT EXISTS `BS01PatientAdres` (
  `PAdrNummer` INT NOT NULL,
  `PatientNummer` INT DEFAULT NULL,
  `PAdrDatumEinde` DATE DEFAULT NULL,
  `PAdrDatumIngang` DATE DEFAULT NULL,
  `PAdrDatumMutatie` DATE DEFAULT NULL,
  `LandBuitenland` VARCHAR(255) DEFAULT NULL,
  `PAdrTelefoon1` VARCHAR(255) DEFAULT NULL,
  `PAdrTelefoon2` VARCHAR(255) DEFAULT NULL,
  `PadrTelefoon3` VARCHAR(255) DEFAULT NULL,
  `PAdrHuisNummer` VARCHAR(255) DEFAULT NULL,
  `PAdrHuisnummerToevoeging` VARCHAR(255) DEFAULT NULL,
  `PAdrPlaats` VARCHAR(255) DEFAULT NULL,
  `PAdrPostcode` VARCHAR(255) DEFAULT NULL,
  `PAdrStraat` VARCHAR(255) DEFAULT NULL,
  `PAdrTelefoonOpm` VARCHAR(255) DEFAULT NULL,
  `AdresBuitenland` TINYINT(4) NOT NULL DEFAULT 0,  -- read as "1" and as a flag (Factuur309Class)
  `PAdrPostcodeBuitenland` VARCHAR(255) DEFAULT NULL,
  `PAdrLand` VARCHAR(255) DEFAULT NULL,
  `PAdrTelefoonExtra` VARCHAR(255) DEFAULT NULL,
  PRIMARY KEY (`PAdrNummer`)
);
CREATE TABLE IF NOT EXISTS `BS01PatientApotheek` (
  `PatientNummer` INT DEFAULT NULL,
  `PApotDatumEinde` DATE DEFAULT NULL,
  `PApotNummer` INT DEFAULT NULL,
  `ApotheekNummer` INT DEFAULT NULL,
  `PApotDatumIngang` DATE DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01PatientBladwijzerDefinitie` (
  `BladwijzerDefinitieActief` TINYINT(1) NOT NULL DEFAULT 0,
  `BladwijzerDefinitieNummer` INT DEFAULT NULL,
  `BladwijzerDefinitieDatumVeld` TINYINT(1) NOT NULL DEFAULT 0,
  `BladwijzerDefinitieNaam` VARCHAR(255) DEFAULT NULL,
  `BladwijzerDefinitieType` VARCHAR(255) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01PatientBladwijzerInhoud` (
  `PatientNummer` INT DEFAULT NULL,
  `BladwijzerDefinitieNummer` INT DEFAULT NULL,
  `BladwijzerInhoud` TEXT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01PatientBladwijzerKeuzes` (
  `BladwijzerKeuzeNummer` INT DEFAULT NULL,
  `BladwijzerKeuzeNaam` VARCHAR(255) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01PatientCOVResultaten` (
  `COVResultaatNummer` INT DEFAULT NULL,
  `COVDatumAanbieding` DATE DEFAULT NULL,
  `COVPeilDatum` DATE DEFAULT NULL,
  `COVPatientNummer` INT DEFAULT NULL,
  `COVVerzekeringsPakketCode` VARCHAR(255) DEFAULT NULL,
  `COVVerzekeringsPakketNaam` VARCHAR(255) DEFAULT NULL,
  `COVSoortVerzekering` VARCHAR(255) DEFAULT NULL,
  `COVUzovi` VARCHAR(255) DEFAULT NULL,
  `COVIngangsDatum` DATE DEFAULT NULL,
  `COVGebruiker` VARCHAR(255) DEFAULT NULL,
  `COVComputer` VARCHAR(255) DEFAULT NULL,
  `COVVerzekerdenNummer` VARCHAR(255) DEFAULT NULL,
  `COVEindDatum` DATE DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01PatientContact` (
  `PatientContactNummer` INT NOT NULL,
  `PatientNummer` INT DEFAULT NULL,
  `ContactDatum` DATE DEFAULT NULL,
  `ContactSoort` VARCHAR(255) DEFAULT NULL,
  `ContactOmschrijving` TEXT DEFAULT NULL,
  `ContactTabelNummer` INT DEFAULT NULL,
  `ContactInhoud` TEXT DEFAULT NULL,
  `ContactSoortNummer` INT DEFAULT NULL,
  `Alert` TINYINT(1) NOT NULL DEFAULT 0,
  `Gebruiker` VARCHAR(255) DEFAULT NULL,
  `Computer` VARCHAR(255) DEFAULT NULL,
  PRIMARY KEY (`PatientContactNummer`)
);
CREATE TABLE IF NOT EXISTS `BS01PatientDBC` (
  `SchrijfHuisartsBrief` TINYINT(1) NOT NULL DEFAULT 0,
  `Debiteur` VARCHAR(255) DEFAULT NULL,
  `Uzovi` VARCHAR(255) DEFAULT NULL,
  `DBCCode` VARCHAR(255) DEFAULT NULL,
  `DeclaratieCode` VARCHAR(255) DEFAULT NULL,
  `BedragHonorarium` DECIMAL(12,2) DEFAULT NULL,
  `BedragKosten` DECIMAL(12,2) DEFAULT NULL,
  `BedragHonorariumNZA` DECIMAL(12,2) DEFAULT NULL,
  `BedragKostenNZA` DECIMAL(12,2) DEFAULT NULL,
  `PercentageHonorarium` DECIMAL(12,2) DEFAULT NULL,
  `PercentageKosten` DECIMAL(12,2) DEFAULT NULL,
  `BehandelasGefactureerd` VARCHAR(255) DEFAULT NULL,
  `Machtiging` VARCHAR(255) DEFAULT NULL,
  `DBCNummer` INT NOT NULL,
  `BeginDatum` DATE DEFAULT NULL,
  `GefactureerdOpPeildatum` TINYINT(1) NOT NULL DEFAULT 0,
  `PatientNummer` INT DEFAULT NULL,
  `HoofdDiagnoseCode` VARCHAR(255) DEFAULT NULL,
  `DatumLaatsteBehandeling` DATE DEFAULT NULL,
  `FactuurDatum` DATE DEFAULT NULL,
  `BehandelasGevalideerd` VARCHAR(255) DEFAULT NULL,
  `Einddatum` DATE DEFAULT NULL,
  `DBCNietFactureren` TINYINT(1) NOT NULL DEFAULT 0,
  `ZorgTypeCode` VARCHAR(255) DEFAULT NULL,
  `SpecialismeNummer` VARCHAR(255) DEFAULT NULL,
  `Behandelas` VARCHAR(255) DEFAULT NULL,
  `ZKVNummer` INT DEFAULT NULL,
  `FactuurNummer` VARCHAR(255) DEFAULT NULL,
  `DBCFactureerbaar` TINYINT(1) NOT NULL DEFAULT 0,
  `DisVolgnummer` INT DEFAULT NULL,
  `DisNietVerzend` TINYINT(1) NOT NULL DEFAULT 0,
  `DBCOpmerking` TEXT DEFAULT NULL,
  PRIMARY KEY (`DBCNummer`)
);
CREATE TABLE IF NOT EXISTS `BS01PatientDBCFactuur` (
  `PatientDBCFactuurVolgnummerVorig` INT DEFAULT NULL,
  `BedragHonorariumNZA` DECIMAL(12,2) DEFAULT NULL,
  `BedragKostenNZA` DECIMAL(12,2) DEFAULT NULL,
  `BehandelasGevalideerd` VARCHAR(255) DEFAULT NULL,
  `BehandelasGefactureerd` VARCHAR(255) DEFAULT NULL,
  `PatientDBCFactuurVolgnummer` INT NOT NULL,
  `DBCNummer` INT DEFAULT NULL,
  `Uzovi` VARCHAR(255) DEFAULT NULL,
  `FactuurDatum` DATE DEFAULT NULL,
  `ZKVNummer` INT DEFAULT NULL,
  `Einddatum` DATE DEFAULT NULL,
  `FactuurNummer` VARCHAR(255) DEFAULT NULL,
  `Debiteur` VARCHAR(255) DEFAULT NULL,
  `BedragHonorarium` DECIMAL(12,2) DEFAULT NULL,
  `PatientNummer` INT DEFAULT NULL,
  `BedragKosten` DECIMAL(12,2) DEFAULT NULL,
  `DBCCode` VARCHAR(255) DEFAULT NULL,
  `Begindatum` DATE DEFAULT NULL,
  `DeclaratieCode` VARCHAR(255) DEFAULT NULL,
  `DBCFactureerbaar` TINYINT(1) NOT NULL DEFAULT 0,
  `FactuurEI` MEDIUMTEXT DEFAULT NULL,  -- the insurer-file records of the invoice (Factuur309Class)
  `SpecialismeCodeAGB` VARCHAR(255) DEFAULT NULL,
  `Gebruiker` VARCHAR(255) DEFAULT NULL,
  `Computer` VARCHAR(255) DEFAULT NULL,
  `Tijdstip` DATETIME DEFAULT NULL,
  `FactuurAantekeningen` TEXT DEFAULT NULL,
  `FactuurBedrag` DECIMAL(12,2) DEFAULT NULL,
  `MachtigingVereist` TINYINT(1) NOT NULL DEFAULT 0,
  `FactuurDebiteur` VARCHAR(255) DEFAULT NULL,
  `FactuurHonorariumBedrag` DECIMAL(12,2) DEFAULT NULL,
  `FactuurHonorariumNZA` DECIMAL(12,2) DEFAULT NULL,
  `FactuurKostenBedrag` DECIMAL(12,2) DEFAULT NULL,
  `FactuurKostenNZA` DECIMAL(12,2) DEFAULT NULL,
  `FactuurUzovi` VARCHAR(255) DEFAULT NULL,
  `Machtiging` VARCHAR(255) DEFAULT NULL,
  `PercentageHonorarium` DECIMAL(12,2) DEFAULT NULL,
  `PercentageKosten` DECIMAL(12,2) DEFAULT NULL,
  PRIMARY KEY (`PatientDBCFactuurVolgnummer`)
);
CREATE TABLE IF NOT EXISTS `BS01PatientDBCParallel` (
  `DBCParallelNummer` INT NOT NULL,
  `DBCParallelDatum` DATE DEFAULT NULL,
  `DBCParallelGebruiker` VARCHAR(255) DEFAULT NULL,
  `DBCParallelAantekening` TEXT DEFAULT NULL,
  PRIMARY KEY (`DBCParallelNummer`)
);
CREATE TABLE IF NOT EXISTS `BS01PatientEMail` (
  `EMailNummer` INT NOT NULL,
  `PatientNummer` INT DEFAULT NULL,
  `Datum` DATETIME DEFAULT NULL,
  `DatumTijd` DATETIME DEFAULT NULL,
  `EMailInhoud` TEXT DEFAULT NULL,
  `EMailOnderwerp` VARCHAR(255) DEFAULT NULL,
  `Gebruiker` VARCHAR(255) DEFAULT NULL,
  `EMailAdres` VARCHAR(255) DEFAULT NULL,
  `EMailComputer` VARCHAR(255) DEFAULT NULL,
  PRIMARY KEY (`EMailNummer`)
);
CREATE TABLE IF NOT EXISTS `BS01PatientEMailCC` (
  `EMailCCNummer` INT DEFAULT NULL,
  `EMailNummer` INT DEFAULT NULL,
  `CCofBCC` VARCHAR(255) DEFAULT NULL,
  `EMailAdres` VARCHAR(255) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01PatientFacturen` (
  `PatientFactuurDisclaimer` TEXT DEFAULT NULL,
  `PatientFactuurVolgnummer` INT NOT NULL,
  `PatientNummer` INT DEFAULT NULL,
  `PatientFactuurBedrag` DECIMAL(12,2) DEFAULT NULL,
  `PatientFactuurNummer` VARCHAR(255) DEFAULT NULL,
  `PatientFactuurDatum` DATE DEFAULT NULL,
  `PatientFactuurRegelEenOmschrijving` TEXT DEFAULT NULL,
  `PatientFactuurGeprint` TINYINT(1) NOT NULL DEFAULT 0,
  `PatientVerzekerdeZorg` TINYINT(1) NOT NULL DEFAULT 0,
  `PatientFactuurComputer` VARCHAR(255) DEFAULT NULL,
  `Debiteur` VARCHAR(255) DEFAULT NULL,
  `PatientFactuurGebruiker` VARCHAR(255) DEFAULT NULL,
  `PatientFactuurVersie` VARCHAR(255) DEFAULT NULL,
  `PatientBehandelDatum` DATE DEFAULT NULL,
  `ArtsNummer` INT DEFAULT NULL,
  `PatientFactuurNaarAV` TINYINT(1) NOT NULL DEFAULT 0,
  PRIMARY KEY (`PatientFactuurVolgnummer`)
);
CREATE TABLE IF NOT EXISTS `BS01PatientFacturenFactoring` (
  `PatientFactuurFactoringNummer` INT NOT NULL AUTO_INCREMENT,
  `PatientFactuurVolgnummer` INT DEFAULT NULL,
  `PatientFactuurFactuurNummer` VARCHAR(255) DEFAULT NULL,
  `PatientFactuurTeBetalenBedrag` INT DEFAULT NULL,
  `PatientFactuurFactuurBedrag` INT DEFAULT NULL,
  `PatientFactuurPatientNummer` INT DEFAULT NULL,
  `PatientFactuurDeclaratieCode` VARCHAR(255) DEFAULT NULL,
  `PatientFactuurZKVGroep` INT DEFAULT NULL,
  `PatientFactuurZorgSubTrajectNummer` INT DEFAULT NULL,
  `PatientFactuurGebruiker` VARCHAR(255) DEFAULT NULL,
  `PatientFactuurDatumTijd` DATETIME DEFAULT NULL,
  PRIMARY KEY (`PatientFactuurFactoringNummer`)
);
CREATE TABLE IF NOT EXISTS `BS01PatientFacturenGeprint` (
  `PatientFactuurGeprintNummer` INT DEFAULT NULL,
  `FactuurNummer` VARCHAR(255) DEFAULT NULL,
  `PatientFactuurNummer` VARCHAR(255) DEFAULT NULL,
  `PatientFactuurDatum` DATE DEFAULT NULL,
  `PatientFactuurDatumGeprint` DATETIME DEFAULT NULL,
  `PatientNummer` INT DEFAULT NULL,
  `Gebruiker` VARCHAR(255) DEFAULT NULL,
  `Computer` VARCHAR(255) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01PatientFactuurRegels` (
  `PatientFactuurRegelVolgnummer` INT NOT NULL,
  `ArtikelOmschrijving` TEXT DEFAULT NULL,
  `FactuurRegelToelichting` TEXT DEFAULT NULL,
  `ArtikelPrijs` DECIMAL(12,2) DEFAULT NULL,
  `PatientFactuurVolgnummer` INT DEFAULT NULL,
  `ArtsArtikel` VARCHAR(255) DEFAULT NULL,
  `ArtikelAantal` VARCHAR(255) DEFAULT NULL,
  `ArtikelVolgnummer` INT DEFAULT NULL,
  `ArtikelToelichting` TEXT DEFAULT NULL,
  `BTWCode` VARCHAR(255) DEFAULT NULL,
  `FactuurToelichting` TINYINT(1) NOT NULL DEFAULT 0,
  `Onderstreept` TINYINT(1) NOT NULL DEFAULT 0,
  `FontGrootte` INT DEFAULT NULL,
  `TweedePagina` TINYINT(1) NOT NULL DEFAULT 0,
  PRIMARY KEY (`PatientFactuurRegelVolgnummer`)
);
CREATE TABLE IF NOT EXISTS `BS01PatientHuisarts` (
  `PatientNummer` INT DEFAULT NULL,
  `PHuisDatumEinde` DATE DEFAULT NULL,
  `PHuisNummer` VARCHAR(255) DEFAULT NULL,
  `HuisArtsNummer` INT DEFAULT NULL,
  `PHuisDatumIngang` DATE DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01PatientIdentificatieType` (
  `PatientIdentificatieTypeCode` VARCHAR(255) DEFAULT NULL,
  `PatientIdentificatieTypeNummer` INT DEFAULT NULL,
  `PatientIdentificatieTypeOmschrijving` TEXT DEFAULT NULL,
  `PatientIdentificatieTypeActief` TINYINT(1) NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS `BS01PatientInteracties` (
  `InteractieNummer` INT DEFAULT NULL,
  `InteractieType` VARCHAR(255) DEFAULT NULL,
  `PatientNummer` INT DEFAULT NULL,
  `InteractieActief` TINYINT(1) NOT NULL DEFAULT 0,
  `InteractieComputer` VARCHAR(255) DEFAULT NULL,
  `InteractieDatum` DATE DEFAULT NULL,
  `InteractieDocument` VARCHAR(255) DEFAULT NULL,
  `InteractieGebruiker` VARCHAR(255) DEFAULT NULL,
  `InteractieTitel` VARCHAR(255) DEFAULT NULL,
  `InteractieVerslag` TEXT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01PatientOpenstaandeFacturen` (
  `OpenFactuurNummer` VARCHAR(255) DEFAULT NULL,
  `FactuurNummer` VARCHAR(255) DEFAULT NULL,
  `FactuurDatum` DATE DEFAULT NULL,
  `FactuurBedrag` DECIMAL(12,2) DEFAULT NULL,
  `BedragOpenstaand` DECIMAL(12,2) DEFAULT NULL,
  `StatusOpenFactuur` VARCHAR(255) DEFAULT NULL,
  `FactuurAantekeningen` TEXT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01PatientPrescriptions` (
  `MedicineNumber` INT DEFAULT NULL,
  `ApplicationNumber` INT DEFAULT NULL,
  `PatientPrescriptionNumber` INT DEFAULT NULL,
  `PatientNummer` INT DEFAULT NULL,
  `MedicineNote` TEXT DEFAULT NULL,
  `ApplicationNote` TEXT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01PatientSMS` (
  `SMSNummer` INT NOT NULL,
  `PatientNummer` INT DEFAULT NULL,
  `GSM` VARCHAR(255) DEFAULT NULL,
  `Inhoud` TEXT DEFAULT NULL,
  `SMSDatum` DATE DEFAULT NULL,
  `SMSTijd` TIME DEFAULT NULL,
  `Gebruiker` VARCHAR(255) DEFAULT NULL,
  PRIMARY KEY (`SMSNummer`)
);
CREATE TABLE IF NOT EXISTS `BS01PatientVragen` (
  `VraagNummer` INT DEFAULT NULL,
  `VraagActief` TINYINT(1) NOT NULL DEFAULT 0,
  `VraagVerplicht` TINYINT(1) NOT NULL DEFAULT 0,
  `Vraag` VARCHAR(255) DEFAULT NULL,
  `VraagGeldigheid` INT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01PatientVragenSpecialisme` (
  `VraagSpecialismeNummer` INT DEFAULT NULL,
  `vraagnummer` INT DEFAULT NULL,
  `VraagVolgorde` INT DEFAULT NULL,
  `SpecialismeNummer` INT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01PatientZKV` (
  `PatZKVNummer` INT NOT NULL,
  `PatientNummer` INT DEFAULT NULL,
  `PatZKVDatumIngang` DATE DEFAULT NULL,
  `ZKVNummer` INT DEFAULT NULL,
  `PatZKVDatumEinde` DATE DEFAULT NULL,
  `PatZKVInschrijfnummer` VARCHAR(255) DEFAULT NULL,
  `PatZKVOpmerking` TEXT DEFAULT NULL,
  `PatZKVCOV` VARCHAR(255) DEFAULT NULL,
  `PatZKVLabelNaam` VARCHAR(255) DEFAULT NULL,
  `PatZKVPakketNaam` VARCHAR(255) DEFAULT NULL,
  `PatZKVUzovi` VARCHAR(255) DEFAULT NULL,
  PRIMARY KEY (`PatZKVNummer`)
);
CREATE TABLE IF NOT EXISTS `BS01PatientZKVControle` (
  `ControleRegelNummer` INT DEFAULT NULL,
  `ControleNummer` INT DEFAULT NULL,
  `PatientNummer` INT DEFAULT NULL,
  `ControleOpmerking` TEXT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01PatientZKVControles` (
  `ControleNummer` INT DEFAULT NULL,
  `ControleDatum` DATE DEFAULT NULL,
  `ControleGebruiker` VARCHAR(255) DEFAULT NULL,
  `ControleMachine` VARCHAR(255) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01Posities` (
  `PositieNummer` INT DEFAULT NULL,
  `X` INT DEFAULT NULL,
  `Y` INT DEFAULT NULL,
  `BreedteMaximaal` INT DEFAULT NULL,
  `PositieOmschrijving` TEXT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01QuestionListDiagnoses` (
  `DiagnoseCode` VARCHAR(255) DEFAULT NULL,
  `SpecialismeCode` VARCHAR(255) DEFAULT NULL,
  `QuestionListNumber` INT DEFAULT NULL,
  `QuestionListBijDiagnose` TINYINT(1) NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS `BS01QuestionListPatientData` (
  `PatientNummer` INT NOT NULL,
  `PatientGeboorteDatum` DATE DEFAULT NULL,
  `PatientGeslacht` VARCHAR(255) DEFAULT NULL,
  `Fieldname` VARCHAR(255) DEFAULT NULL,
  PRIMARY KEY (`PatientNummer`)
);
CREATE TABLE IF NOT EXISTS `BS01QuestionListReminders` (
  `QuestionListReminderNumber` DECIMAL(12,2) DEFAULT NULL,
  `QuestionListReminderType` DECIMAL(12,2) DEFAULT NULL,
  `QuestionListSentNumber` INT DEFAULT NULL,
  `QuestionListReminderComputer` DECIMAL(12,2) DEFAULT NULL,
  `QuestionListReminderDate` DATETIME DEFAULT NULL,
  `QuestionListReminderNote` DECIMAL(12,2) DEFAULT NULL,
  `QuestionListReminderSent` DECIMAL(12,2) DEFAULT NULL,
  `QuestionListReminderUser` DECIMAL(12,2) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01QuestionListTherapy` (
  `QuestionListTherapyActive` TINYINT(1) NOT NULL DEFAULT 0,
  `QuestionListTherapyNummer` INT DEFAULT NULL,
  `TherapyDescription` TEXT DEFAULT NULL,
  `QuestionListNumber` INT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01QuestionListTypes` (
  `QuestionListTypeCode` VARCHAR(255) DEFAULT NULL,
  `QuestionListType` VARCHAR(255) DEFAULT NULL,
  `QuestionListTypeActive` TINYINT(1) NOT NULL DEFAULT 0,
  `QuestionListTypeDescription` TEXT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01QuestionLists` (
  `QuestionListActive` TINYINT(1) NOT NULL DEFAULT 0,
  `QuestionListName` VARCHAR(255) DEFAULT NULL,
  `QuestionListNumber` INT DEFAULT NULL,
  `QuestionListAppointment` VARCHAR(255) DEFAULT NULL,
  `QuestionListDescription` TEXT DEFAULT NULL,
  `QuestionListEmail` VARCHAR(255) DEFAULT NULL,
  `QuestionListEmailFollowUp` VARCHAR(255) DEFAULT NULL,
  `QuestionListEmailReminder` DECIMAL(12,2) DEFAULT NULL,
  `QuestionListReminder` DECIMAL(12,2) DEFAULT NULL,
  `QuestionListType` VARCHAR(255) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01QuestionListsNotSent` (
  `QLSNotSentID` INT DEFAULT NULL,
  `QLSNotSentPatientNummer` INT DEFAULT NULL,
  `QLSNotSentQuestionListNumber` INT DEFAULT NULL,
  `QLSNotSentLogDatum` DATETIME DEFAULT NULL,
  `QLSNotSentLogGebruiker` VARCHAR(255) DEFAULT NULL,
  `QLSNotSentLogComputer` VARCHAR(255) DEFAULT NULL,
  `QLSNotSentLogAantekening` TEXT DEFAULT NULL,
  `QLSNotSentReason` VARCHAR(255) DEFAULT NULL,
  `QLSNotSentBeterSysVersie` VARCHAR(255) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01QuestionListsSent` (
  `QuestionListSentNumber` INT DEFAULT NULL,
  `PatientNummer` INT DEFAULT NULL,
  `QuestionListNumber` INT DEFAULT NULL,
  `QuestionListSentInitial` TINYINT(1) NOT NULL DEFAULT 0,
  `QuestionPatientSelectionNumber` INT DEFAULT NULL,
  `QuestionListSentDate` DATETIME DEFAULT NULL,
  `QuestionListSentComputer` VARCHAR(255) DEFAULT NULL,
  `QuestionListSentUser` VARCHAR(255) DEFAULT NULL,
  `QuestionListNumberQuestions` INT DEFAULT NULL,
  `QuestionListNumberAnswered` INT DEFAULT NULL,
  `QuestionListZorgtraject` VARCHAR(255) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01QuestionListsSentAnswers` (
  `QuestionListSentAnswerNumber` INT DEFAULT NULL,
  `QuestionListSentNumber` INT DEFAULT NULL,
  `QuestionNumber` INT DEFAULT NULL,
  `QuestionListSentOrder` INT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01QuestionNonResponseTypes` (
  `QuestionNonResponseType` INT NOT NULL,
  `QuestionNonResponseTypeActive` TINYINT(1) NOT NULL DEFAULT 0,
  `QuestionNonResponseTypeCode` VARCHAR(255) DEFAULT NULL,
  `QuestionNonResponseTypeDescription` TEXT DEFAULT NULL,
  `QuestionNonResponseTypeNote` TEXT DEFAULT NULL,
  `QuestionNonResponseTypeComputer` VARCHAR(255) DEFAULT NULL,
  `QuestionNonResponseTypeDate` DATETIME DEFAULT NULL,
  `QuestionNonResponseTypeUser` VARCHAR(255) DEFAULT NULL,
  `LogAantekening` TEXT DEFAULT NULL,
  PRIMARY KEY (`QuestionNonResponseType`)
);
CREATE TABLE IF NOT EXISTS `BS01Questions` (
  `QuestionNumber` INT DEFAULT NULL,
  `QuestionListNumber` INT DEFAULT NULL,
  `QuestionActive` TINYINT(1) NOT NULL DEFAULT 0,
  `QuestionOrder` INT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01ReceptAantal` (
  `ReceptStofNaamNummer` INT DEFAULT NULL,
  `ReceptAantalNaam` VARCHAR(255) DEFAULT NULL,
  `ReceptAantalDefault` TINYINT(1) NOT NULL DEFAULT 0,
  `ReceptAantalDefaultAantal` VARCHAR(255) DEFAULT NULL,
  `ReceptAantalNummer` INT DEFAULT NULL,
  `ReceptAantalOmschrijving` TEXT DEFAULT NULL,
  `ReceptAantalToelichting` TEXT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01ReceptMedicijn` (
  `ReceptMedicijnActief` TINYINT(1) NOT NULL DEFAULT 0,
  `ReceptMedicijnNaam` VARCHAR(255) DEFAULT NULL,
  `ReceptMedicijnNummer` INT DEFAULT NULL,
  `ReceptMedicijnOmschrijving` TEXT DEFAULT NULL,
  `ReceptMedicijnToelichting` TEXT DEFAULT NULL,
  `ReceptStofnaamNummer` INT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01ReceptStandaard` (
  `ReceptStandaardNummer` INT DEFAULT NULL,
  `ReceptStandaardNaam` VARCHAR(255) DEFAULT NULL,
  `ReceptStandaardArtsNummer` INT DEFAULT NULL,
  `ReceptStandaardActief` TINYINT(1) NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS `BS01ReceptStofnaam` (
  `ReceptStofnaamActief` TINYINT(1) NOT NULL DEFAULT 0,
  `ReceptStofnaam` VARCHAR(255) DEFAULT NULL,
  `ReceptStofnaamNummer` INT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01ReceptStofnaamSterkte` (
  `ReceptStofnaamNummer` INT DEFAULT NULL,
  `ReceptStofnaamSterkte` VARCHAR(255) DEFAULT NULL,
  `ReceptStofnaamSterkteNummer` INT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01ReceptStofnaamVorm` (
  `ReceptStofnaamNummer` INT DEFAULT NULL,
  `ReceptStofnaamVormCode` VARCHAR(255) DEFAULT NULL,
  `ReceptStofnaamVormNummer` INT DEFAULT NULL,
  `ReceptStofnaamVormTekst` TEXT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01ReceptToediening` (
  `ReceptStofnaamNummer` INT DEFAULT NULL,
  `ReceptToedieningText` VARCHAR(255) DEFAULT NULL,
  `ReceptToedieningActief` TINYINT(1) NOT NULL DEFAULT 0,
  `ReceptToedieningNummer` INT DEFAULT NULL,
  `ReceptToedieningOmschrijving` TEXT DEFAULT NULL,
  `ReceptToedieningStofNaam` VARCHAR(255) DEFAULT NULL,
  `ReceptToedieningToelichting` TEXT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01ReviewVerzoeken` (
  `ReviewVerzoekNummer` INT NOT NULL AUTO_INCREMENT,
  `ReviewVerzoekPatientNummer` INT DEFAULT NULL,
  `ReviewVerzoekBron` VARCHAR(255) DEFAULT NULL,
  `ReviewVerzoekEmailNummer` INT DEFAULT NULL,
  `ReviewVerzoekVerzonden` TINYINT(1) NOT NULL DEFAULT 0,
  `ReviewVerzoekLogDatum` DATE DEFAULT NULL,
  `ReviewVerzoekGebruiker` VARCHAR(255) DEFAULT NULL,
  PRIMARY KEY (`ReviewVerzoekNummer`)
);
CREATE TABLE IF NOT EXISTS `BS01Scans` (
  `ScanBestand` VARCHAR(255) DEFAULT NULL,
  `ScanUploadChecked` TINYINT NOT NULL DEFAULT 0,  -- a number, not a bool: clScans compares it with "0"
  `ScanComputer` VARCHAR(255) DEFAULT NULL,
  `ScanUploadDatum` DATE DEFAULT NULL,
  `PatientNummer` INT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01SchoonheidsSalon` (
  `SchoonheidsSalonNummer` INT DEFAULT NULL,
  `SchoonheidsSalonNaam` VARCHAR(255) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01SpecialismeCategorie` (
  `SpecialismeCategorieNummer` INT DEFAULT NULL,
  `SpecialismeCategorieNaam` VARCHAR(255) DEFAULT NULL,
  `SpecialismeCategorieActief` TINYINT(1) NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS `BS01Specialismen` (
  `SpecialismeWebsite` TINYINT(1) NOT NULL DEFAULT 0,
  `SpecialismeCode` VARCHAR(255) NOT NULL,
  `SpecialismeOmschrijving` VARCHAR(255) DEFAULT NULL,
  `DuurInitieleAfspraak` VARCHAR(255) DEFAULT NULL,
  `SpecialismeActief` TINYINT(1) NOT NULL DEFAULT 0,
  PRIMARY KEY (`SpecialismeCode`)
);
CREATE TABLE IF NOT EXISTS `BS01SysteemTabel` (
  `Volgnummer` INT NOT NULL,
  `Omschrijving` VARCHAR(255) DEFAULT NULL,
  `nWaarde` INT DEFAULT NULL,
  `sWaarde` VARCHAR(255) DEFAULT NULL,
  PRIMARY KEY (`Volgnummer`)
);
CREATE TABLE IF NOT EXISTS `BS01Taalcodes` (
  `Taalcode` VARCHAR(255) NOT NULL,
  `Actief` TINYINT(1) NOT NULL DEFAULT 0,
  `Omschrijving` VARCHAR(255) DEFAULT NULL,
  PRIMARY KEY (`Taalcode`)
);
CREATE TABLE IF NOT EXISTS `BS01TemplateTypes` (
  `TemplateTypeCode` VARCHAR(255) DEFAULT NULL,
  `TemplateTypeNummer` INT DEFAULT NULL,
  `TemplateTypeOmschrijving` TEXT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01Verwijzers` (
  `VerwijzerCode` VARCHAR(255) DEFAULT NULL,
  `VerwijzerNummer` INT DEFAULT NULL,
  `VerwijzerOmschrijving` TEXT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01Verwijzingen` (
  `VerwijzingNummer` INT DEFAULT NULL,
  `PatientNummer` INT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01VestigingNummer1Patient` (
  `PHuisNummer` VARCHAR(255) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01WebTeksten` (
  `Volgnummer` INT DEFAULT NULL,
  `HTMLTekst` TEXT DEFAULT NULL,
  `Omschrijving` VARCHAR(255) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01WeekStandaard` (
  `Jaar` INT DEFAULT NULL,
  `Week` INT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01ZKVContract` (
  `InvoiceToPatient` TINYINT(1) NOT NULL DEFAULT 0,
  `ZKVContractGroepNummer` INT DEFAULT 0,
  `PercentageKosten` DECIMAL(12,2) DEFAULT NULL,
  `PercentageHonorarium` DECIMAL(12,2) DEFAULT NULL,
  `ZKVNummer` INT DEFAULT NULL,
  `DatumVanaf` DATE DEFAULT NULL,
  `DatumEinde` DATE DEFAULT NULL,
  `SpecialismeCode` VARCHAR(255) DEFAULT NULL,
  `ZKVcontractNummer` INT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01ZKVContractGroepPrijsAfspraak` (
  `BedragKosten` DECIMAL(12,2) DEFAULT NULL,
  `BedragHonorarium` DECIMAL(12,2) DEFAULT NULL,
  `ZKVContractGroepNummer` INT DEFAULT NULL,
  `DeclaratieCode` VARCHAR(255) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01ZKVContractGroepen` (
  `ZKVContractGroepNummer` INT DEFAULT NULL,
  `DatumVan` DATE DEFAULT NULL,
  `DatumTot` DATE DEFAULT NULL,
  `DefaultPrijs` DECIMAL(12,2) DEFAULT NULL,
  `ZKVContractGroepOmschrijving` TEXT DEFAULT NULL,
  `ZKVContractGroepEmail` VARCHAR(255) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01ZKVDebiteuren` (
  `ZKVDebiteurAVCode` VARCHAR(255) DEFAULT NULL,
  `ZKVDebiteurNaam` VARCHAR(255) DEFAULT NULL,
  `ZKVDebiteurNummer` INT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01ZKVFacturen` (
  `FactuurNummer` VARCHAR(255) DEFAULT NULL,
  `ZKVNummer` INT DEFAULT NULL,
  `ZKVEIFactuur` MEDIUMTEXT DEFAULT NULL,  -- the whole insurer file
  `ZKVFactuurFactoring` VARCHAR(255) DEFAULT NULL,
  `DatumVanaf` DATE DEFAULT NULL,
  `DatumTM` DATE DEFAULT NULL,
  `AantalPrestatieRecords` INT DEFAULT NULL,
  `Bedrag` DECIMAL(12,2) DEFAULT NULL,
  `DatumFactuur` DATE DEFAULT NULL,
  `ProductieBestand` VARCHAR(255) DEFAULT NULL,
  `Uzovi` VARCHAR(255) DEFAULT NULL,
  `Runnummer` INT DEFAULT NULL,
  `Gebruiker` VARCHAR(255) DEFAULT NULL,
  `Computer` VARCHAR(255) DEFAULT NULL,
  `Tijdstip` DATETIME DEFAULT NULL,
  `PatientFactuurVolgnummer` INT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01ZKVPrijsAfspraken` (
  `ZKVNummer` INT DEFAULT NULL,
  `ZKVContractNummer` INT DEFAULT NULL,
  `DeclaratieCode` VARCHAR(255) DEFAULT NULL,
  `BedragHonorarium` DECIMAL(12,2) DEFAULT NULL,
  `BedragKosten` DECIMAL(12,2) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01ZorgActiviteiten` (
  `ZorgactiviteitCode` VARCHAR(255) DEFAULT NULL,
  `BS01` VARCHAR(255) DEFAULT NULL,
  `IngangsDatum` DATE DEFAULT NULL,
  `SpecialismeCode` VARCHAR(255) DEFAULT NULL,
  `ZorgActiviteitNummer` INT DEFAULT NULL,
  `ZorgactiviteitNummerNZA` INT DEFAULT NULL,
  `ValidatieKlasse` VARCHAR(255) DEFAULT NULL,
  `EindDatum` DATE DEFAULT NULL,
  `NZAOmschrijving` TEXT DEFAULT NULL,
  `ZorgactiviteitRoepnaam` VARCHAR(255) DEFAULT NULL,
  `ZorgactiviteitOpmerking` TEXT DEFAULT NULL,
  `ZorgactiviteitActief` TINYINT(1) NOT NULL DEFAULT 0,
  `ZorgActiviteitOmschrijving` TEXT DEFAULT NULL,
  `AanspraakCode` VARCHAR(255) DEFAULT NULL,
  `ZPK_Code` VARCHAR(255) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01ZorgSubTrajecten` (
  `ZorgSubTrajectNummer` INT NOT NULL,
  `ZorgSubTrajectIntegraal` DECIMAL(12,2) DEFAULT NULL,
  `DeclaratieVergoedBedrag` DECIMAL(12,2) DEFAULT 0,
  `ZorgSubTrajectZorgProductCode` VARCHAR(255) DEFAULT NULL,
  `ZorgSubTrajectDiagnoseCode` VARCHAR(255) DEFAULT NULL,
  `ZorgSubTrajectZKV` VARCHAR(255) DEFAULT NULL,
  `ZorgTrajectNummer` INT DEFAULT NULL,
  `PatientNummer` INT DEFAULT NULL,
  `ControleerPatient` TINYINT(4) NOT NULL DEFAULT 0,  -- flags read back as "1" (Factuur309Class)
  `FactuurEI` MEDIUMTEXT DEFAULT NULL,
  `ZorgSubTrajectPrestatieVolgnummer` INT NOT NULL DEFAULT 0,
  `ZorgSubTrajectFacturabel` TINYINT(1) NOT NULL DEFAULT 0,
  `FactuurReferentieHuidig` VARCHAR(255) DEFAULT NULL,
  `ZorgSubTrajectFactuurNummer` VARCHAR(255) DEFAULT NULL,
  `InvoiceToPatient` TINYINT(1) NOT NULL DEFAULT 0,
  `ZorgSubTrajectFactuurDatum` DATE DEFAULT NULL,
  `ZorgSubTrajectUzovi` VARCHAR(255) DEFAULT NULL,
  `ZorgSubTrajectDebiteur` VARCHAR(255) DEFAULT NULL,
  `ZorgSubTrajectEindDatum` DATE DEFAULT NULL,
  `ZorgSubTrajectGrouperDeclaratieCode` VARCHAR(255) DEFAULT NULL,
  `ZorgSubTrajectHonorarium` DECIMAL(12,2) NOT NULL DEFAULT 0,  -- amounts: the invoices and mail fields convert them without a null check
  `ZorgSubTrajectKosten` DECIMAL(12,2) NOT NULL DEFAULT 0,
  `ZorgSubTrajectStartDatum` DATE DEFAULT NULL,
  `ZorgSubTrajectCreditNote` TINYINT(4) NOT NULL DEFAULT 0,
  `ZorgSubTrajectTeBetalen` DECIMAL(12,2) NOT NULL DEFAULT 0,
  `FactuurReferentieVorig` VARCHAR(255) DEFAULT NULL,
  `GrouperCertificaat` VARCHAR(255) DEFAULT NULL,
  `GrouperNummer` INT DEFAULT NULL,
  `GrouperTabelsetVersie` VARCHAR(255) DEFAULT NULL,
  `MachtigingVereist` TINYINT(1) NOT NULL DEFAULT 0,
  `MachtigingNummer` VARCHAR(255) DEFAULT NULL,
  `OranjeZA` TINYINT(1) NOT NULL DEFAULT 0,
  `SoftwareName` VARCHAR(255) DEFAULT NULL,
  `VerwijzerGeenAGB` TINYINT(1) NOT NULL DEFAULT 0,
  `ZorgSubTrajectAanspraakZVW` TINYINT(4) NOT NULL DEFAULT 0,
  `ZorgSubTrajectAfsluitReden` VARCHAR(255) DEFAULT NULL,
  `ZorgSubTrajectHashZPZV` VARCHAR(255) DEFAULT NULL,
  `ZorgSubTrajectVerwijzer` VARCHAR(255) DEFAULT NULL,
  `ZorgSubTrajectZPZVVersie` VARCHAR(255) DEFAULT NULL,
  `ZorgSubTrajectZorgtype` VARCHAR(255) DEFAULT NULL,
  `ZorgSubTrajectZorgvraagCode` VARCHAR(255) DEFAULT NULL,
  `MachtigingZorgactiviteit` VARCHAR(255) DEFAULT NULL,
  `ZorgSubTrajectDeclaratieDataSet` VARCHAR(255) DEFAULT NULL,
  `ZorgSubTrajectHashDIS` VARCHAR(255) DEFAULT NULL,
  `ZorgSubTrajectLeeftijd` INT DEFAULT NULL,
  `SpecialismeCode` VARCHAR(255) DEFAULT NULL,
  `ICD10` VARCHAR(255) DEFAULT NULL,
  `Obsolete` TINYINT(1) NOT NULL DEFAULT 0,
  `ZorgSubTrajectDISAanleveren` TINYINT(1) NOT NULL DEFAULT 0,
  `ZorgSubTrajectDISAangeleverd` TINYINT(1) NOT NULL DEFAULT 0,
  `ZorgSubTrajectDISNietAanleveren` TINYINT(1) NOT NULL DEFAULT 0,
  `ZorgSubTrajectNietFactureren` TINYINT(1) NOT NULL DEFAULT 0,
  `ZorgSubTrajectDISAanleverNummer` INT DEFAULT 0,
  PRIMARY KEY (`ZorgSubTrajectNummer`)
);
CREATE TABLE IF NOT EXISTS `BS01ZorgSubTrajectenOHW` (
  `ZKVRoepnaam` VARCHAR(255) DEFAULT NULL,
  `ZorgSubTrajectNummer` INT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS01ZorgmailAfzender` (
  `ZorgmailAfzenderNummer` INT DEFAULT NULL,
  `ZorgmailAfzenderID` VARCHAR(255) DEFAULT NULL,
  `ZorgmailAfzenderNaam` VARCHAR(255) DEFAULT NULL,
  `ZorgmailAfzenderPlaats` VARCHAR(255) DEFAULT NULL,
  `ZorgmailAfzenderDefault` TINYINT(1) NOT NULL DEFAULT 0,
  `ZorgmailAfzenderActief` TINYINT(1) NOT NULL DEFAULT 0,
  `ZorgmailAfzenderBackup` TINYINT(1) NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS `BS01ZorgmailtjesStandaard` (
  `ZorgmailStandaardNummer` INT DEFAULT NULL,
  `ZorgmailStandaardNaam` VARCHAR(255) DEFAULT NULL,
  `ZorgmailStandaardOnderwerp` VARCHAR(255) DEFAULT NULL,
  `ZorgmailStandaardInhoud` TEXT DEFAULT NULL,
  `ZorgmailStandaardActief` TINYINT(1) NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS `BS01ZorgmailtjesStandaardTypes` (
  `ZorgmailStandaardTypeNummer` INT DEFAULT NULL,
  `ZorgmailStandaardTypeCode` VARCHAR(255) DEFAULT NULL,
  `ZorgmailStandaardTypeOmschrijving` TEXT DEFAULT NULL,
  `ZorgmailStandaardTypeActief` TINYINT(1) NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS `BS01Zorgtrajecten` (
  `ZorgtrajectNummer` INT NOT NULL,
  `ICD10` VARCHAR(255) DEFAULT NULL,
  `DiagnoseOmschrijving` TEXT DEFAULT NULL,
  `ZorgTrajectEindDatum` DATE DEFAULT NULL,
  `ZorgTrajectStartDatum` DATE DEFAULT NULL,
  `PatientNummer` INT DEFAULT NULL,
  `SpecialismeCode` VARCHAR(255) DEFAULT NULL,
  `Diagnose` VARCHAR(255) DEFAULT NULL,
  `ZorgtrajectActief` TINYINT(1) NOT NULL DEFAULT 0,
  `HoofdDiagnoseCode` VARCHAR(255) DEFAULT NULL,
  PRIMARY KEY (`ZorgtrajectNummer`)
);

-- Vestiging 2 CRM tables (FrmBSCRMTrajectResult0 names BS02 itself)
CREATE TABLE IF NOT EXISTS `BS02CRMTraject` (
  `RelatieNummer` INT DEFAULT NULL,
  `CRMTrajectSoort` VARCHAR(255) DEFAULT NULL,
  `TrajectStartDatum` DATE DEFAULT NULL,
  `CRMTraject` VARCHAR(255) DEFAULT NULL,
  `CRMTrajectResult` VARCHAR(255) DEFAULT NULL,
  `TrajectGebruikerEigenaar` VARCHAR(255) DEFAULT NULL,
  `TrajectAantekening` TEXT DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS02CRMTrajectSoort` (
  `CRMTrajectActief` TINYINT(1) NOT NULL DEFAULT 0,
  `TrajectOmschrijving` TEXT DEFAULT NULL,
  `TrajectSoortCode` VARCHAR(255) DEFAULT NULL,
  `CRMTrajectSoort` VARCHAR(255) DEFAULT NULL,
  `CRMKliniek` VARCHAR(255) DEFAULT NULL,
  `CRMTrajectStatus` VARCHAR(255) DEFAULT NULL,
  `TrajectOpbrengst` DECIMAL(12,2) DEFAULT NULL
);
CREATE TABLE IF NOT EXISTS `BS02CRMTrajectStatus` (
  `StatusSorteerCode` VARCHAR(255) DEFAULT NULL
);

-- Start rows: vestiging 1 and its settings (mail to a local SMTP server, files to a local FTP/SFTP server
-- (.ci/bestandsservers), the account of the postcode service (stubs/Postcode),
-- COVCertificaat: serial of the COV client certificate that stubs/VecozoCov/certificaat.sh makes)
INSERT INTO BSccVestigingen (VestigingNummer, VestigingNaam, VestAdres, VestPostcode, VestPlaats, VestTelefoon, VestTelefax, VestEmail, Domeinnaam,
  VestOpeningstijden, VestAfmeldenAfspraken, MinimaleVersie, ReminderCost, BetalingsTermijn, VestNAWOpFactuur, VestigingZorgverlenerscode,
  SMSAfzender, SMSMethode, iDealPSP, EmailSMTPServer, EmailSMTPPort, EmailSMTPUser, EmailSMTPPassword, EmailCOV, PostcodeKlantNummer, PostcodeWachtwoord,
  PDFDOTFactuurTemplate, COVCertificaat, DISGebruikersNaam, KvKNummer, KvKVestiging, VragenlijstURL, ReviewVerzekerdeZorgGMail, ReviewNietVerzekerdeZorgGMail,
  FTPServer, FTPUser, FTPPassword, SFTPServer, SFTPUser, SFTPPassword, HoofdVestiging)
VALUES (1, 'Kliniek Centrum', 'Stationsplein 1', '1012AB', 'Amsterdam', '020-1234567', '020-1234568', 'info@kliniek-centrum.test', 'kliniek-centrum.test',
  'ma-vr 8:00-17:00', 'Afmelden kan tot 24 uur van tevoren', '0.0.0', 15.00, '30', 1, '12345678',
  'Kliniek', 1, 1, '127.0.0.1', 2525, '', '', 'cov@kliniek-centrum.test', '1001', 'postcode',
  '', '5801802001', 'dis', '12345678', '000012345678', 'http://127.0.0.1/vragenlijst', 1, 1,
  '127.0.0.1:2121', 'betersys', 'betersys', '127.0.0.1', 'betersys', 'betersys', 1);

-- A user, with all 22 patient-dossier rights (AuthPatientDossier holds one bit a right)
INSERT INTO BSccGebruikers (Gebruikersnaam, GebruikerOndertekenaar, PatientDossierFormulier, WijzigEersteHoofdletter, GebruikerInnerJoin, LaasteMededeling, Actief, Vestiging, AuthPatientDossier)
VALUES ('beheer', '1', 'FrmBSPatientBehandelingen', 1, '', 0, 1, 1, 4194303);

-- Counters and values of vestiging 1 (a counter gives nWaarde + 1; missing counters are added by the code)
INSERT INTO BS01SysteemTabel (Volgnummer, Omschrijving, nWaarde, sWaarde) VALUES
  (104, 'AfspraakBNummer', 0, ''), (110, 'DagenVolgnummer', 0, ''), (122, 'PatientNummer', 4, ''), (176, 'PAdrNummer', 4, ''),
  (180, 'ZorgActiviteitNummer', 0, ''), (330, 'PatZKVNummer', 4, ''), (341, 'Annuleringsmarge uren', 24, ''),
  (360, 'PatientFactuurVolgnummer', 0, ''), (361, 'Factuurnummer', 0, ''), (362, 'Factuurnummer voorvoegsel', 0, ''), (363, 'Factuurnummer achtervoegsel', 0, ''),
  (364, 'PatientFactuurRegelVolgnummer', 0, ''), (365, 'RunNummer', 0, ''), (366, 'FoutmeldingNummer', 0, ''), (367, 'DISAanleverNummer', 0, ''),
  (503, 'EMailNummer', 0, ''), (530, 'PatientContactNummer', 0, ''), (720, 'SMSNummer', 0, ''), (800, 'AfspraakNummer', 0, ''),
  (900, 'NoShow prijs in centen', 2500, ''), (901, 'NoShow tekst', 0, 'Niet verschenen op afspraak'), (902, 'NoShow aantekening', 0, 'No-show'),
  (1230, 'Fontgrootte voettekst', 8, ''), (1240, 'Betalingstekst', 0, 'Gelieve binnen 30 dagen te betalen.'),
  (2001, 'LogboekNummer', 0, ''), (2002, 'Foutmeldingnummer', 0, ''), (2003, 'HuisArts volgnummer', 3, ''), (2004, 'COVResultaatNummer', 0, ''),
  (2005, 'BevoegdheidConversieNummer', 1, ''), (2006, 'DiagnoseCombinatieNummer', 0, ''), (2007, 'DiagnoseCombinatieInleesNummer', 0, ''),
  (2008, 'QuestionNonResponseType', 2, ''), (2009, 'KoppelNummer', 0, ''), (2010, 'PatientFactuurGeprintNummer', 0, ''),
  (2011, 'PatientFactuurVolgnummer', 0, ''), (2012, 'ControleNummer', 0, ''), (2013, 'ControleRegelNummer', 0, ''), (2014, 'InteractieNummer', 0, ''),
  (2015, 'EMailCCNummer', 0, ''), (2016, 'QuestionListSentNumber', 0, ''), (2017, 'QuestionListSentAnswerNumber', 0, ''),
  (2018, 'QuestionListReminderNumber', 0, ''), (2019, 'QLSNotSentID', 0, ''), (2020, 'RunNummer', 0, ''), (2021, 'FactuurZorgSubTrajectNummer', 0, ''),
  (2022, 'GrouperReferentieNummer', 0, ''), (2023, 'FactuurReferentie', 0, '');

-- Patients (two named Jansen) with their current addresses
INSERT INTO BS01Patient (PatientNummer, PatientNaam, PatientAchternaam, PatientVoorletters, PatientVoornaam, PatientVoorvoegsel, PatientMaatschappelijkeNaam,
  PatientCodeNaamGebruik, PatientGeslacht, PatientGeboorteDatum, PatientEmail, PatientSofi, PAdrNummer, PHuisNummer, PatZKVNummer, PatientGegevensCompleet, TestPatient)
VALUES
  (1, 'Jansen, J.', 'Jansen', 'J.', 'Jan', '', 'jansen, j.', 1, 'M', '1970-03-12', 'jan.jansen@example.test', '111222333', 1, 1, 1, 1, 0),
  (2, 'Jansen, M.', 'Jansen', 'M.', 'Marie', '', 'jansen, m.', 1, 'V', '1975-08-01', 'marie.jansen@example.test', '222333444', 2, 1, 2, 1, 0),
  (3, 'Bakker, P. de', 'Bakker', 'P.', 'Piet', 'de', 'bakker, p. de', 1, 'M', '1982-11-23', 'piet@example.test', '333444555', 3, 2, 3, 1, 0),
  (4, 'Visser, A.', 'Visser', 'A.', 'Anna', '', 'visser, a.', 1, 'V', '1975-08-01', 'anna.visser@example.test', '444555666', 4, 3, 4, 1, 0);
INSERT INTO BS01PatientAdres (PAdrNummer, PatientNummer, PAdrDatumIngang, PAdrStraat, PAdrHuisNummer, PAdrHuisnummerToevoeging, PAdrPostcode, PAdrPlaats, PAdrLand, PAdrTelefoon1) VALUES
  (1, 1, '2010-01-01', 'Dorpsstraat', '1', '', '1234AB', 'Utrecht', 'NL', '0612345678'),
  (2, 2, '2010-01-01', 'Dorpsstraat', '1', '', '1234AB', 'Utrecht', 'NL', '0623456789'),
  (3, 3, '2012-05-01', 'Kerkweg', '12', 'a', '2345BC', 'Haarlem', 'NL', '0634567890'),
  (4, 4, '2015-09-01', 'Molenlaan', '7', '', '3456CD', 'Leiden', 'NL', '0645678901');

-- General practitioners and the AGB list
INSERT INTO BSccHuisArtsen (HuisArtsNummer, HuisArtsRoepNaam, HuisArtsNaam, HuisArtsAdres, HuisArtsHuisNummer, HuisArtsPostCode, HuisArtsPlaats, HuisArtsTelefoon, HuisArtsEmail, HuisArtsAGB, HuisArtsActief) VALUES
  (1, 'De Vries', 'Huisartsenpraktijk De Vries', 'Lindelaan', '3', '1234AC', 'Utrecht', '030-1111111', 'devries@huisarts.test', '01012345', 1),
  (2, 'Smit', 'Huisartsenpraktijk Smit', 'Beukenweg', '8', '2345BD', 'Haarlem', '023-2222222', 'smit@huisarts.test', '01023456', 1),
  (3, 'Mulder', 'Huisartsenpraktijk Mulder', 'Eikenlaan', '15', '3456CE', 'Leiden', '071-3333333', 'mulder@huisarts.test', '01034567', 1);
INSERT INTO BSccAGBHuisartsen (AGB, Name, City, ZipCode) VALUES
  ('01012345', 'De Vries, H.', 'Utrecht', '1234AC'), ('01023456', 'Smit, K.', 'Haarlem', '2345BD'), ('01034567', 'Mulder, L.', 'Leiden', '3456CE');

-- Insurers and the patients' insurance
INSERT INTO BSccZiektekostenVerzekeraars (ZKVNummer, ZKVRoepnaam, ZKVNaam, ZKVAdres, ZKVPostcode, ZKVPlaatsnaam, ZKVUzovi, ZKVDatumVanaf, ZKVActief, ZKVEI) VALUES
  (1, 'Zorgverzekeraar Noord', 'Zorgverzekeraar Noord N.V.', 'Postbus 1', '9700AA', 'Groningen', '3311', '2000-01-01', 1, 1),
  (2, 'Zorgverzekeraar Zuid', 'Zorgverzekeraar Zuid N.V.', 'Postbus 2', '5600AA', 'Eindhoven', '3322', '2000-01-01', 1, 1);
INSERT INTO BSccZKVUzovi (ZKVNummer, ZKVUzovi, ZKVUzoviDatumVanaf) VALUES (1, '3311', '2000-01-01'), (2, '3322', '2000-01-01');
INSERT INTO BS01PatientZKV (PatZKVNummer, PatientNummer, ZKVNummer, PatZKVDatumIngang, PatZKVInschrijfnummer) VALUES
  (1, 1, 1, '2015-01-01', '100000001'), (2, 2, 1, '2015-01-01', '100000002'), (3, 3, 2, '2016-01-01', '200000003'), (4, 4, 2, '2016-01-01', '200000004');

-- Statuses of a cancelled appointment (AfsprakenUtil.AnnuleerAfspraak stores the default one)
INSERT INTO BS01AfspraakAfgezegdStatussen (StatusID, StatusOmschrijving, StatusDefault, StatusActief) VALUES
  (1, 'Afgezegd door patient', 1, 1), (2, 'Afgezegd door kliniek', 0, 1), (3, 'Niet verschenen', 0, 1);

-- Doctors, specialisms, locations, signers
INSERT INTO BS01Artsen (ArtsNummer, ArtsRoepnaam, ArtsNaam, BehandelaarNaam, ArtsBIGNummer, ArtsActief, ArtsIsArts, ArtsVolgorde) VALUES
  (1, 'Dr. Peters', 'P. Peters', 'dr. P. Peters', '19012345601', 1, 1, 1), (2, 'Dr. Willems', 'W. Willems', 'dr. W. Willems', '19023456701', 1, 1, 2);
INSERT INTO BS01Specialismen (SpecialismeCode, SpecialismeOmschrijving, SpecialismeActief, DuurInitieleAfspraak) VALUES ('0310', 'Dermatologie', 1, '15'), ('0303', 'Chirurgie', 1, '20');
INSERT INTO BS01ArtsSpecialismen (ArtsNummer, SpecialismeCode, ArtsSpecialismeActief) VALUES (1, '0310', 1), (2, '0303', 1);
INSERT INTO BSccSpecialisme (SpecialismeCode, SpecialismeZorgVraagVerplicht) VALUES ('0310', 0), ('0303', 0);
INSERT INTO BS01Locaties (LocatieNummer, LocatieOmschrijving, LocatieNaam, LocatieCode, LocatieActief, LocatieDefault) VALUES (1, 'Hoofdlocatie', 'Kliniek Centrum', 'HL', 1, 1);
INSERT INTO BS01Ondertekenaars (OndertekenaarNummer, OndertekenaarNaam, OndertekenaarFunctie, OndertekenaarActief, Roepnaam) VALUES (1, 'P. Peters', 'Dermatoloog', 1, 'Peters');
INSERT INTO BS01Taalcodes (Taalcode, Omschrijving, Actief) VALUES ('NL', 'Nederlands', 1);

-- System notice
INSERT INTO BSccMededelingen (MededelingNummer, Mededeling) VALUES (1, 'Welkom in de nieuwe versie. Controleer uw instellingen.');

-- Question types, non-response types, payment service providers
INSERT INTO BSccQuestionTypes (QuestionType, QuestionTypeDescription, QuestionTypeActive, QuestionTypeAnswers) VALUES
  (1, 'Open vraag', 1, 0), (2, 'Ja/nee vraag', 1, 1), (3, 'Score 1 tot 10', 1, 1);
INSERT INTO BS01QuestionNonResponseTypes (QuestionNonResponseType, QuestionNonResponseTypeCode, QuestionNonResponseTypeDescription, QuestionNonResponseTypeNote, QuestionNonResponseTypeActive) VALUES
  (1, 'GEENEMAIL', 'Geen e-mailadres bekend', '', 1), (2, 'WEIGERT', 'Patient wil geen vragenlijsten', '', 1);
INSERT INTO BSccBevoegdheidCategorieen (CategorieNummer, CategorieActief) VALUES (1, 1), (2, 1);
INSERT INTO BSccBevoegdheden (BevoegdheidNummer, CategorieNummer, BevoegdheidCode, BevoegdheidText) VALUES
  (1, 1, 'PATDOSSIER', 'Patientdossier openen'), (2, 2, 'FACTUREN', 'Facturen maken'), (3, 2, 'BEHEER', 'Stamgegevens beheren');
INSERT INTO BSccBevoegdhedenConversie (BevoegdheidConversieNummer, BevoegdheidNummer, BevoegdheidGebruikerVeld, AuthVeldNietInCode, AuthVeldVerwijderd) VALUES
  (1, 1, 'AuthPatientDossier', NULL, 0);
INSERT INTO BSccPaymentServiceProviders (PSPNummer, PSPNaam, PSPURL, PSPWebhook, PSPActief, PSPTransactieKosten) VALUES
  (1, 'Betaalprovider', 'http://127.0.0.1:8089/v2/payments', 'http://127.0.0.1:8089/webhook', 1, 0.29);

-- Screen fields for the generic load/save and the patient search (FrmBSPatientNieuw)
INSERT INTO BSccFormulierVelden (FormVeldFormulier, FormVeldTabel, FormVeldTabelVeld, FormKeyVeld, FormDatumVeld, FormVeldNaam) VALUES
  ('FrmBSPatientNieuw', 'Patient', 'PatientNummer', 1, 0, ''),
  ('FrmBSPatientNieuw', 'Patient', 'PatientNaam', 0, 0, ''),
  ('FrmBSPatientNieuw', 'Patient', 'PatientVoornaam', 0, 0, ''),
  ('FrmBSPatientNieuw', 'Patient', 'PatientGeboorteDatum', 0, 1, ''),
  ('FrmBSPatientNieuw', 'Patient', 'PatientGegevensCompleet', 0, 0, ''),
  ('FrmBSPatientNieuw', 'Patient', 'TestPatient', 0, 0, ''),
  ('FrmBSQuestionTypeMaint', 'BSccQuestionTypes', 'QuestionType', 1, 0, 'tbScriptaKeyValue'),
  ('FrmBSQuestionTypeMaint', 'BSccQuestionTypes', 'QuestionTypeUser', 0, 0, 'tbScriptaGebruiker'),
  ('FrmBSQuestionTypeMaint', 'BSccQuestionTypes', 'QuestionTypeComputer', 0, 0, 'tbScriptaComputer'),
  ('FrmBSQuestionTypeMaint', 'BSccQuestionTypes', 'QuestionTypeDate', 0, 1, 'tbScriptaDatum'),
  ('FrmBSQuestionTypeMaint', 'BSccQuestionTypes', 'LogAantekening', 0, 0, 'tbScriptaLogAantekening'),
  ('FrmBSQuestionTypeMaint', 'BSccQuestionTypes', 'QuestionTypeDescription', 0, 0, 'tbQuestionTypeDescription'),
  ('FrmBSQuestionTypeMaint', 'BSccQuestionTypes', 'QuestionTypeActive', 0, 0, 'cbQuestionTypeActive'),
  ('FrmBSQuestionTypeMaint', 'BSccQuestionTypes', 'QuestionTypeAnswers', 0, 0, 'cbQuestionTypeAnswers'),
  ('FrmBSQuestionNonResponseMaint', 'QuestionNonResponseTypes', 'QuestionNonResponseType', 1, 0, 'tbScriptaKeyValue'),
  ('FrmBSQuestionNonResponseMaint', 'QuestionNonResponseTypes', 'QuestionNonResponseTypeUser', 0, 0, 'tbScriptaGebruiker'),
  ('FrmBSQuestionNonResponseMaint', 'QuestionNonResponseTypes', 'QuestionNonResponseTypeComputer', 0, 0, 'tbScriptaComputer'),
  ('FrmBSQuestionNonResponseMaint', 'QuestionNonResponseTypes', 'QuestionNonResponseTypeDate', 0, 1, 'tbScriptaDatum'),
  ('FrmBSQuestionNonResponseMaint', 'QuestionNonResponseTypes', 'LogAantekening', 0, 0, 'tbScriptaLogAantekening'),
  ('FrmBSQuestionNonResponseMaint', 'QuestionNonResponseTypes', 'QuestionNonResponseTypeCode', 0, 0, 'tbQuestionNonResponseTypeCode'),
  ('FrmBSQuestionNonResponseMaint', 'QuestionNonResponseTypes', 'QuestionNonResponseTypeDescription', 0, 0, 'tbQuestionNonResponseTypeDescription'),
  ('FrmBSQuestionNonResponseMaint', 'QuestionNonResponseTypes', 'QuestionNonResponseTypeNote', 0, 0, 'tbQuestionNonResponseTypeNote'),
  ('FrmBSQuestionNonResponseMaint', 'QuestionNonResponseTypes', 'QuestionNonResponseTypeActive', 0, 0, 'cbQuestionNonResponseActive'),
  ('FrmBSBiDealPSPMaint', 'BSccPaymentServiceProviders', 'PSPNummer', 1, 0, 'tbPSPNummer'),
  ('FrmBSBiDealPSPMaint', 'BSccPaymentServiceProviders', 'PSPNaam', 0, 0, 'tbPSPNaam'),
  ('FrmBSBiDealPSPMaint', 'BSccPaymentServiceProviders', 'PSPURL', 0, 0, 'tbPSPURL'),
  ('FrmBSBiDealPSPMaint', 'BSccPaymentServiceProviders', 'PSPWebhook', 0, 0, 'tbPSPWebhook'),
  ('FrmBSBiDealPSPMaint', 'BSccPaymentServiceProviders', 'PSPTransactieKosten', 0, 0, 'tbPSPTransactieKosten'),
  ('FrmBSBiDealPSPMaint', 'BSccPaymentServiceProviders', 'PSPDatum', 0, 1, 'tbPSPDatum'),
  ('FrmBSBiDealPSPMaint', 'BSccPaymentServiceProviders', 'PSPComputer', 0, 0, 'tbPSPComputer'),
  ('FrmBSBiDealPSPMaint', 'BSccPaymentServiceProviders', 'PSPGebruiker', 0, 0, 'tbPSPGebruiker'),
  ('FrmBSBevoegdhedenConversieMaint', 'BSccBevoegdhedenConversie', 'BevoegdheidConversieNummer', 1, 0, 'tbBevoegdheidConversieNummer'),
  ('FrmBSBevoegdhedenConversieMaint', 'BSccBevoegdhedenConversie', 'BevoegdheidNummer', 0, 0, 'tbBevoegdheidNummer'),
  ('FrmBSBevoegdhedenConversieMaint', 'BSccBevoegdhedenConversie', 'BevoegdheidGebruikerVeld', 0, 0, 'tbBevoegdheidGebruikerVeld');

-- invoice layout positions (FactuurClass.AfdrukFactuur), the defaults of the code
INSERT INTO BSccPositiesStandaard (PositieNummer, PositieOmschrijving, X, Y, BreedteMaximaal) VALUES
  (900, 'Factuur adres', 400, 150, 300),
  (901, 'Factuur rekening', 100, 300, 300),
  (902, 'Factuur aanhef', 350, 250, 300),
  (903, 'Factuur kolomkoppen', 100, 400, 300),
  (905, 'Factuur patientnummer', 100, 350, 300),
  (910, 'Factuur artikelen', 100, 450, 300),
  (920, 'Kolom aantal', 400, 0, 300),
  (921, 'Kolom prijs', 500, 0, 300),
  (922, 'Kolom bedrag', 600, 0, 300),
  (923, 'Kolom BTW', 650, 0, 300),
  (930, 'BTW-samenvatting', 100, 1000, 300),
  (931, 'Disclaimer', 100, 800, 300),
  (932, 'Totaal betaald', 350, 700, 300),
  (933, 'Totaalbedrag', 350, 650, 300),
  (934, 'Restantbedrag', 350, 750, 300),
  (935, 'Overzicht', 100, 730, 300),
  (936, 'Kolom overzicht', 630, 0, 300),
  (937, 'Kolom betaald', 660, 0, 300),
  (938, 'BTW-tabelkoppen', 100, 1100, 300),
  (939, 'Kolom code', 450, 0, 300),
  (940, 'Kolom bedrag ex', 450, 0, 300),
  (941, 'Kolom BTW-vatting', 450, 0, 300),
  (942, 'Kolom bedrag incl', 450, 0, 300),
-- the PDF invoice of a care sub-trajectory (FactuurClass.CreateDOTPatientInvoice): points from the bottom of an A4 page
  (1200, 'PDF factuur adres', 80, 730, 300),
  (1201, 'PDF factuurdatum', 380, 640, 200),
  (1202, 'PDF factuurnummer', 380, 625, 200),
  (1203, 'PDF kolomkoppen', 80, 580, 480),
  (1204, 'PDF totalen', 560, 500, 160);
INSERT INTO BS01Posities (PositieNummer, PositieOmschrijving, X, Y, BreedteMaximaal) SELECT PositieNummer, PositieOmschrijving, X, Y, BreedteMaximaal FROM BSccPositiesStandaard WHERE PositieNummer BETWEEN 900 AND 942 OR PositieNummer BETWEEN 1200 AND 1204;

-- placeholders of the older letter/e-mail texts (EmailTekst.EmailTekstCreate), per group
INSERT INTO BSccBriefVelden (TableName, Veldnaam) VALUES
  ('Patient', '%patientachternaam%'), ('Patient', '%patientgeslacht%'), ('Patient', '%patientgeslachtU%'),
  ('Patient', '%patientgeboortenaam%'), ('Patient', '%patientvoorletters%'), ('Patient', '%patientnummer%'),
  ('Patient', '%patientaanhefnaam%'), ('Patient', '%patientbriefaanhef%'), ('Patient', '%patientgeboortedatum%'),
  ('Patient', '%patientaanhef%'), ('Patient', '%patientnaamaanhef%'), ('Patient', '%patientaanhefU%'),
  ('Patient', '%patientnaam%'), ('Patient', '%patientbsn%'),
  ('Arts', '%artsroepnaam%'), ('Arts', '%artsnaam%'), ('Arts', '%artsbignummer%'), ('Arts', '%behandelaarnaam%'),
  ('Afspraak', '%afspraakdatuminvoer%'), ('Afspraak', '%afspraakdatum%'), ('Afspraak', '%afspraakdatumlang%'),
  ('Afspraak', '%afspraakdatumkort%'), ('Afspraak', '%afspraaktijd%'), ('Afspraak', '%afspraaktijdkort%'),
  ('Afspraak', '%afspraakopmerkingbevestigd%'), ('Afspraak', '%afspraakduur%'), ('Afspraak', '%afspraakgeannuleerddatum%'),
  ('Afspraak', '%afspraakbevestigddatum%'), ('Afspraak', '%afspraakgeannuleerdreden%'), ('Afspraak', '%LocatieOmschrijving%'),
  ('Afspraak', '%LocatieNaam%'), ('Afspraak', '%LocatieCode%'),
  ('Algemeen', '%datumvandaaglang%'), ('Algemeen', '%datumvandaagmaand%'), ('Algemeen', '%gebruiker%'),
  ('Algemeen', '%gebruikerondertekenaar%'), ('Algemeen', '%datumvandaagkort%'), ('Algemeen', '%datumvandaag%'),
  ('Algemeen', '%volgendeweek%');

-- standard mail 1: the review request the branch sends (BSccVestigingen.ReviewVerzekerdeZorgGMail / ReviewNietVerzekerdeZorgGMail)
INSERT INTO BS01EMailOnderwerpen (Actief, OnderwerpOmmschrijving, OnderwerpNummer, EmailType, IsHTML, Onderwerp, SorteerVolgorde, HTMLTekst, EmailTemplateNummer) VALUES
  (1, 'Reviewverzoek', 1, 'Review', 1, 'Hoe was uw bezoek?',  1,
   '<p>Beste %PatientGeslachtU% %PatientNaam%,</p><p>Wilt u een review over uw bezoek aan onze kliniek schrijven?</p>', 0);
-- standard fonts of the invoice print (FactuurClass.HaalFont)
INSERT INTO BSccAfdrukFontsStandaard (FontOmschrijving, FontName, FontSize, FontBold, FontItalic, FontStrikeout, FontUnderline) VALUES
  ('TekstFont', 'DejaVu Sans', 11, 0, 0, 0, 0),
  ('FontOnderstreept', 'DejaVu Sans', 11, 0, 0, 0, 1);

-- ZorgMail address book (one entry not yet linked to a GP), CRM trajects (FrmBSCRMTrajectResult0 reads BS02; these have their result),
-- their result types, and the insurers' contract groups (FrmBSZorgProductie)
INSERT INTO BSccZorgmailAdresboek (ID, DisplayName, Street, HouseNumber, PostalCode, Locality, TelephoneNumber, MailAddress, Deleted) VALUES
  (1, 'Huisartsenpraktijk De Vries', 'Lindelaan', '3', '1234AC', 'Utrecht', '030-1111111', 'devries@zorgmail.test', 0),
  (2, 'Gezondheidscentrum Noord', 'Noorderweg', '21', '1234AD', 'Utrecht', '030-4444444', 'noord@zorgmail.test', 0),
  (3, 'Praktijk Oud', 'Oude Gracht', '1', '1234AE', 'Utrecht', '030-5555555', 'oud@zorgmail.test', 1);
UPDATE BSccHuisArtsen SET HuisArtsZorgmailID = 1, HuisArtsZorgmailAdres = 'devries@zorgmail.test' WHERE HuisArtsNummer = 1;
INSERT INTO BS02CRMTrajectSoort (CRMTrajectSoort, TrajectOmschrijving, TrajectSoortCode, CRMTrajectActief) VALUES
  ('1', 'Intake ooglidcorrectie', 'OOG', 1), ('2', 'Informatieavond', 'INFO', 1);
INSERT INTO BS02CRMTraject (CRMTraject, CRMTrajectSoort, RelatieNummer, TrajectStartDatum, CRMTrajectResult, TrajectGebruikerEigenaar, TrajectAantekening) VALUES
  ('1', '1', 1, '2024-01-08', '51', 'beheer', 'Afspraak gemaakt'), ('2', '2', 2, '2024-01-09', '52', 'beheer', 'Afgerond');
INSERT INTO BS01CRMResultTypes (ResultTypeNumber, ResultTypeDescription, ResultTypeActief, ResultTypeOrder, ResultTypeSuccess, ResultCloseTraject) VALUES
  (51, 'Afspraak gemaakt', 1, 1, 1, 0), (52, 'Geen interesse', 1, 2, 0, 1), (54, 'Terugbellen', 1, 3, 0, 0);
INSERT INTO BS01ZKVContractGroepen (ZKVContractGroepNummer, ZKVContractGroepOmschrijving, DatumVan, DatumTot, DefaultPrijs) VALUES
  (1, 'Basispakket 2024', '2024-01-01', '2024-12-31', 100.00), (2, 'Aanvullend 2024', '2024-01-01', '2024-12-31', 75.00);
