using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace Devart.DbEntities {
  /// <summary>
  ///   Represents an object that is created in a database storage (for example, a database) and can be performed in
  ///   different ways in different DBMS.
  /// </summary>
  [DebuggerDisplay("{name}", Name = "{EntityType} ID={id}")]
  public abstract class DbEntity : IDbEntity {
    #region part backing fields

    /// <summary>
    /// A null value means the ID is not available. The ID getter and IsPartAvailable both rely on
    /// HasValue rather than on a sentinel number.
    /// </summary>
    private long? FID;

    /// <summary>
    /// A null name means the part is not available. An empty string still counts as available.
    /// </summary>
    private string FName;

    /// <summary>
    /// A null parent means the part is not available, so the Parent getter throws rather than
    /// returning null.
    /// </summary>
    private IDbEntity FParent;

    #endregion

    #region IDbEntity

    /// <summary>
    ///   Gets the type of this DB entity.
    /// </summary>
    /// <returns>The type of this DB entity (see <see cref="IDbEntity.EntityType" />).</returns>
    public abstract string EntityType { get; }

    #region IDbEntity Optional Parts

    /// <summary>
    ///   Gets a value indicating whether the <see cref="Name" /> part is supported.
    /// </summary>
    /// <value><see langword="true" /> if the name is supported. Otherwise, <see langword="false" />.</value>
    protected internal virtual bool IsNameSupported {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return true; }
    }

    /// <summary>
    ///   Gets a value indicating whether the <see cref="ID" /> part is supported.
    /// </summary>
    /// <value><see langword="true" /> if the ID is supported. Otherwise, <see langword="false" />.</value>
    protected internal virtual bool IsIDSupported {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return true; }
    }

    /// <summary>
    ///   Gets a value indicating whether the <see cref="Parent" /> part is supported.
    /// </summary>
    /// <value><see langword="true" /> if the Parent is supported. Otherwise, <see langword="false" />.</value>
    protected internal virtual bool IsParentSupported {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return true; }
    }

    /// <summary>
    ///   Determines whether a part with the specified name is supported by this DB entity.
    /// </summary>
    /// <param name="partName">The name of the DB entity part.</param>
    /// <returns>
    ///   <see langword="true" /> if a part with the specified name is supported by this DB entity. Otherwise,
    ///   <see langword="false" />.
    /// </returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
    protected internal virtual bool OverrideIsPartSupported(string partName) {
      // Parts beyond ID, Name and Parent are unsupported unless an inheritor overrides this. That
      // keeps IsPartAvailable from reaching OverrideIsPartAvailable for them.
      return false;
    }
    
    /// <summary>
    ///   Determines if a part with the specified name is available in this DB entity instance.
    /// </summary>
    /// <param name="partName">The name of the DB entity part.</param>
    /// <exception cref="NotImplementedException">
    ///   The base method <see cref="OverrideIsPartAvailable" /> was not overridden by the inheritor.
    /// </exception>
    [MethodImpl(MethodImplOptions.NoInlining)]
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
    protected internal virtual bool OverrideIsPartAvailable(string partName) {
      // This is reached only for extra parts that OverrideIsPartSupported reported as supported.
      // An inheritor that adds parts must override this too.
      throw new NotImplementedException(string.Format(
        DbEntitiesSR.OverrideIsPartAvailableNotImplemented, EntityType ?? string.Empty, GetType().FullName, partName));
    }

    /// <summary>
    ///   Gets the value of a part with the specified name that is supported and is available in this DB entity instance.
    /// </summary>
    /// <param name="partName">The name of the DB entity part.</param>
    /// <returns>
    ///   The value of the DB entity part with the specified name that is supported and is available in this DB
    ///   entity instance.
    /// </returns>
    /// <exception cref="NotImplementedException">
    ///   The base method <see cref="OverrideGetPart" /> was not overridden by the inheritor.
    /// </exception>
    [MethodImpl(MethodImplOptions.NoInlining)]
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
    protected internal virtual object OverrideGetPart(string partName) {
      // GetPart calls this only after availability was confirmed. An inheritor adding parts must
      // override it or GetPart throws.
      throw new NotImplementedException(string.Format(DbEntitiesSR.OverrideGetPartNotImplemented,
        EntityType ?? string.Empty, GetType().FullName, partName));
    }

    #endregion

    #region IDbEntity Real Parts

    /// <summary>
    ///   Gets or sets this DB entity ID.
    /// </summary>
    /// <exception cref="PartNotSupportedException">The part is not supported in this class.</exception>
    /// <exception cref="PartNotAvailableException">
    ///   The part is supported in this class, but is not available for this instance.
    /// </exception>
    public long ID {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        if (!IsIDSupported)
          throw new PartNotSupportedException("ID", this);
        // GetPartValue throws PartNotAvailableException when FID is null, so a supported but unset
        // ID never reads as 0.
        return GetPartValue(ref FID, "ID");
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      protected internal set {
        if (!IsIDSupported)
          throw new PartNotSupportedException("ID", this);
        // There is no null path here: once set, the ID stays available, because the setter takes a
        // non-nullable long.
        FID = value;
      }
    }

    /// <summary>
    ///   Gets or sets the name of this DB entity.
    /// </summary>
    /// <exception cref="PartNotSupportedException">The part is not supported in this class.</exception>
    /// <exception cref="PartNotAvailableException">
    ///   The part is supported in this class, but is not available for this instance.
    /// </exception>
    public string Name {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        if (!IsNameSupported)
          throw new PartNotSupportedException("Name", this);
        // The class overload also unwraps DbEntityCollectionWindow and IPartProvider values. For a
        // plain string it only null-checks.
        return GetPartValue(FName, "Name");
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      protected internal set {
        if (!IsNameSupported)
          throw new PartNotSupportedException("Name", this);
        // Assigning null makes Name unavailable again, so later reads throw
        // PartNotAvailableException.
        FName = value;
      }
    }

    /// <summary>
    ///   Gets or sets the parent of this DB entity.
    /// </summary>
    /// <exception cref="PartNotSupportedException">The part is not supported in this class.</exception>
    /// <exception cref="PartNotAvailableException">
    ///   The part is supported in this class, but is not available for this instance.
    /// </exception>
    public IDbEntity Parent {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        if (!IsParentSupported)
          throw new PartNotSupportedException("Parent", this);
        // A null parent throws here instead of returning null.
        return GetPartValue(FParent, "Parent");
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      protected internal set {
        if (!IsParentSupported)
          throw new PartNotSupportedException("Parent", this);
        // Assigning null makes Parent unavailable again.
        FParent = value;
      }
    }

    #endregion

    /// <summary>
    ///   Determines if a part with the specified name is supported by this DB entity.
    /// </summary>
    /// <param name="partName">The name of the DB entity part.</param>
    /// <returns>
    ///   <see langword="true" /> if a part with the specified name is supported by this DB entity. Otherwise,
    ///   <see langword="false" />.
    /// </returns>
    /// <exception cref="ArgumentNullException">
    ///   <paramref name="partName" /> is <see langword="null" /> or empty string.
    /// </exception>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool IsPartSupported(string partName) {
      if (string.IsNullOrEmpty(partName))
        throw new ArgumentNullException("partName");
      // The built-in names match ordinally and case-sensitively. Any other spelling goes to
      // OverrideIsPartSupported.
      switch (partName) {
        case "ID":
          return IsIDSupported;
        case "Name":
          return IsNameSupported;
        case "Parent":
          return IsParentSupported;
        default:
          return OverrideIsPartSupported(partName);
      }
    }

    /// <summary>
    ///   Determines if a part with the specified name is available in this DB entity instance.
    /// </summary>
    /// <param name="partName">The name of the DB entity part.</param>
    /// <returns>
    ///   <see langword="true" /> if the specified part is available in this DB entity instance. Otherwise,
    ///   <see langword="false" />.
    /// </returns>
    /// <exception cref="ArgumentNullException">
    ///   <paramref name="partName" /> is <see langword="null" /> or empty string.
    /// </exception>
    /// <exception cref="PartNotSupportedException">The part is not supported.</exception>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool IsPartAvailable(string partName) {
      // This also performs the null/empty check through IsPartSupported. Asking availability of an
      // unsupported part is an error, not false.
      if (!IsPartSupported(partName))
        throw new PartNotSupportedException(partName, this);
      switch (partName) {
        case "ID":
          // Availability of ID and Name is just a non-null backing field. For Parent, windows and
          // part providers are consulted, as in the typed getter.
          return FID != null;
        case "Name":
          return FName != null;
        case "Parent":
          return IsPartValueAvailable(FParent, "Parent");
        default:
          return OverrideIsPartAvailable(partName);
      }
    }

    /// <summary>
    ///   Determines if the specified name is supported by this DB entity and available in this DB entity instance.
    /// </summary>
    /// <param name="partName">The name of the DB entity part.</param>
    /// <returns>
    ///   <see langword="true" /> if the specified part is supported by this DB entity and available in this DB entity
    ///   instance. Otherwise, <see langword="false" />.
    /// </returns>
    /// <exception cref="ArgumentNullException">
    ///   <paramref name="partName" /> is <see langword="null" /> or empty string.
    /// </exception>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool IsPartSupportedAndAvailable(string partName) {
      // The short circuit matters: calling IsPartAvailable on an unsupported part would throw
      // PartNotSupportedException instead of yielding false.
      return IsPartSupported(partName) && IsPartAvailable(partName);
    }

    /// <summary>
    ///   Gets the value of a part with the specified name.
    /// </summary>
    /// <param name="partName">The name of the DB entity part.</param>
    /// <returns>
    ///   The value of the DB entity part with the specified name that is supported and is available in this DB
    ///   entity instance.
    /// </returns>
    /// <exception cref="ArgumentNullException">
    ///   <paramref name="partName" /> is <see langword="null" /> or empty string.
    /// </exception>
    /// <exception cref="PartNotSupportedException">The part is not supported.</exception>
    /// <exception cref="PartNotAvailableException">The part is not available.</exception>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public object GetPart(string partName) {
      // IsPartAvailable already throws for null, empty or unsupported names. So only the
      // supported-but-unset case raises PartNotAvailableException here.
      if (!IsPartAvailable(partName))
        throw new PartNotAvailableException(partName, this);
      switch (partName) {
        case "ID":
          // Safe to unwrap, because the availability check above guaranteed FID is not null.
          return FID.Value;
        case "Name":
          return FName;
        case "Parent":
          return Parent;
        default:
          return OverrideGetPart(partName);
      }
    }

    #endregion

    /// <summary>
    ///   Determines if the specified part value is available.
    /// </summary>
    /// <param name="part">The part.</param>
    /// <param name="partName">The name of the DB entity part.</param>
    /// <returns><see langword="true" /> if the specified part value is available; otherwise, <see langword="false" />.</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected bool IsPartValueAvailable(object part, string partName) {
      // The checks run in order: null, then a collection window's own flag, then a part provider's
      // answer. Any other non-null value counts as available.
      if (part == null)
        return false;
      var window = part as DbEntityCollectionWindow;
      if (window != null)
        return window.IsAvailable;
      var partProvider = part as IPartProvider;
      // A value that is not an IPartProvider is available just by being non-null.
      return (partProvider == null) || partProvider.IsPartAvailable(this, partName);
    }

    /// <summary>
    ///   Gets the value of a part with the specified name.
    /// </summary>
    /// <typeparam name="T">The type of the part.</typeparam>
    /// <param name="part">The part.</param>
    /// <param name="partName">The name of the DB entity part.</param>
    /// <returns>The value of the part.</returns>
    /// <exception cref="PartNotAvailableException">The part is not available.</exception>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected T GetPartValue<T>(ref T? part, string partName) where T : struct {
      // The ref parameter only avoids copying the nullable field; the field itself is never
      // modified.
      if (part == null)
        throw new PartNotAvailableException(partName, this);
      return part.Value;
    }

    /// <summary>
    ///   Gets the value of a part with the specified name.
    /// </summary>
    /// <typeparam name="T">The type of the part.</typeparam>
    /// <param name="part">The part.</param>
    /// <param name="partName">The name of the DB entity part.</param>
    /// <returns>The value of the part.</returns>
    /// <exception cref="PartNotAvailableException">The part is not available.</exception>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected T GetPartValue<T>(T part, string partName) where T : class {
      // A window keeps the window object itself as the value, but only when its IsAvailable flag
      // is set.
      if (part == null)
        throw new PartNotAvailableException(partName, this);
      var window = part as DbEntityCollectionWindow;
      if (window != null) {
        if (!window.IsAvailable)
          throw new PartNotAvailableException(partName, this);
      } else {
        var partProvider = part as IPartProvider;
        // A provider's result is cast to T without a check. A provider returning another type
        // makes this throw InvalidCastException.
        if (partProvider != null)
          return (T)partProvider.GetPart(this, partName);
      }

      return part;
    }

    /// <summary>
    ///   Determines if a DB entity collection is available.
    /// </summary>
    /// <param name="collection">The DB entity collection.</param>
    /// <returns>
    ///   <see langword="true" /> if the DB entity collection is available; otherwise, <see langword="false" />.
    /// </returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected bool IsEntityCollectionAvailable(IDbEntityCollection collection) {
      // A window is tested first because it can be non-null yet unavailable. A null collection
      // simply yields false.
      var window = collection as DbEntityCollectionWindow;
      if (window != null)
        return window.IsAvailable;
      return collection != null;
    }
  }
}
