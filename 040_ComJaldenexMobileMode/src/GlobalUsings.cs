// The code marks members with JetBrains' [NotNull]/[CanBeNull] annotations without a using line for them:
// the project imported the annotations namespace for every file.
global using JetBrains.Annotations;
