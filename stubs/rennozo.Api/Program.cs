// Stand-in for the rennozo API server, which is not in this repository.
// Start: dotnet run --project stubs/rennozo.Api --urls http://127.0.0.1:5080
rennozo.Api.StandIn.Build(args).Run();
