using Xunit;

// El estado del motor es estatico: las pruebas corren una tras otra
[assembly: CollectionBehavior(DisableTestParallelization = true)]
