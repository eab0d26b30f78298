// DeviceInput.cs derives from InitializationBehaviour without "using TordeRel;". This alias makes
// the name resolve in every file.
global using InitializationBehaviour = TordeRel.InitializationBehaviour;
