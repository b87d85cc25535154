-- Tabelle del gestionale lette dalle classi di src/Dinamico, con le sole colonne che i lavori
-- usano, nei tipi di SQL Server che corrispondono alle proprietà.

CREATE TABLE [Dati Azienda] (
    IdAzienda INT NOT NULL PRIMARY KEY,
    RagioneSociale NVARCHAR(100) NULL,
    PartitaIva NVARCHAR(20) NULL,
    NumeroTelefono NVARCHAR(30) NULL,
    NumeroFax NVARCHAR(30) NULL,
    Indirizzo NVARCHAR(100) NULL,
    CAP NVARCHAR(10) NULL,
    [Località] NVARCHAR(50) NULL,
    Prov NVARCHAR(5) NULL
);

CREATE TABLE [T0 Anagrafica] (
    IdAnag INT NOT NULL PRIMARY KEY,
    NomeBreve NVARCHAR(100) NULL,
    Indirizzo NVARCHAR(100) NULL,
    Cap NVARCHAR(10) NULL,
    [Località] NVARCHAR(50) NULL,
    Provincia NVARCHAR(5) NULL,
    Nazione NVARCHAR(2) NULL,
    NumeroTelefono NVARCHAR(30) NULL
);

CREATE TABLE [T0 Anagrafica Contatti] (
    IdContatto INT NOT NULL PRIMARY KEY,
    IdAnag INT NOT NULL,
    Telefono1 NVARCHAR(30) NULL,
    AvvisoCorriere BIT NOT NULL
);

CREATE TABLE [T2 Documenti] (
    IdDoc UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Ndoc INT NOT NULL,
    TipoDoc NVARCHAR(5) NOT NULL,
    Idanag INT NOT NULL,
    IdCantiere INT NULL,
    Ncolli INT NULL,
    PesoTotale FLOAT NULL,
    Note NVARCHAR(1000) NULL
);

CREATE TABLE [TP_01_Cantieri] (
    IdCantiere INT NOT NULL PRIMARY KEY,
    IdAnag INT NOT NULL,
    Descrizione NVARCHAR(100) NULL,
    Indirizzo NVARCHAR(100) NULL,
    CAP NVARCHAR(10) NULL,
    Loc NVARCHAR(50) NULL,
    Provincia NVARCHAR(5) NULL,
    CodNazione NVARCHAR(2) NULL
);

CREATE TABLE [T0_NazioniISO] (
    CodNazione NVARCHAR(2) NOT NULL PRIMARY KEY,
    NomeNazione NVARCHAR(50) NULL,
    Numerico NVARCHAR(3) NULL,
    Alpha3 NVARCHAR(3) NULL,
    Tipo SMALLINT NOT NULL
);
