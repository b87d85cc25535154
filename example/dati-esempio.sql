-- Dati di esempio per lo stand-in di SQL Server, dopo db/schema.sql: l'azienda, un cliente
-- con il suo contatto per il corriere, un cantiere in Germania e una bolla di due colli.
INSERT INTO [Dati Azienda] (IdAzienda, RagioneSociale, PartitaIva, NumeroTelefono, NumeroFax, Indirizzo, CAP, [Località], Prov)
VALUES (1, 'Rossi Forniture Srl', '01234567890', '0421 123456', '0421 654321', 'Via Roma 1', '30027', 'San Donà di Piave', 'VE');

INSERT INTO [T0 Anagrafica] (IdAnag, NomeBreve, Indirizzo, Cap, [Località], Provincia, Nazione, NumeroTelefono)
VALUES (10, 'Bianchi Impianti', 'Via Verdi 5', '31100', 'Treviso', 'TV', 'IT', '0422 111222');

INSERT INTO [T0 Anagrafica Contatti] (IdContatto, IdAnag, Telefono1, AvvisoCorriere)
VALUES (100, 10, '348 1234567', 1);

INSERT INTO [TP_01_Cantieri] (IdCantiere, IdAnag, Descrizione, Indirizzo, CAP, Loc, Provincia, CodNazione)
VALUES (20, 10, 'Cantiere Monaco', 'Leopoldstrasse 12', '80802', 'München', 'BY', 'DE');

INSERT INTO [T2 Documenti] (IdDoc, Ndoc, TipoDoc, Idanag, IdCantiere, Ncolli, PesoTotale, Note)
VALUES ('6f1c2a3e-8b4d-4c5e-9a7f-0123456789ab', 1234, 'BC', 10, 20, 2, 18.5, 'Ricambi per caldaia');
