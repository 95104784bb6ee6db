namespace Opacy.Tests { }
